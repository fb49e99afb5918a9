// The host's part and no more: make the module's HTTP client for a camera and print what the module
// learns of it. Usage: host[:port] [user password]
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Turns the command-line host and optional credentials into ANSI strings, builds the client in a
/// stack struct and asks for the firmware first; a null answer ends the run with exit code 1 and
/// the module's last error message. Otherwise it prints the model, the image, sensor and H.264
/// sizes, each stream's codec and resolution, and the RTSP definition, skipping any query that
/// reports failure.
/// </summary>
internal static unsafe class Program
{
    private static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: ValdaRen.Example host[:port] [user password]");
            return 2;
        }
        CqhValdaRenHttpClient client = default;
        sbyte* host = (sbyte*)Marshal.StringToHGlobalAnsi(args[0]);
        // User and password are passed only when both are given; with just the host and one more
        // argument, both become empty strings.
        sbyte* user = (sbyte*)Marshal.StringToHGlobalAnsi(args.Length > 2 ? args[1] : "");
        sbyte* password = (sbyte*)Marshal.StringToHGlobalAnsi(args.Length > 2 ? args[2] : "");
        Module1.ConstructValdaRenHttpClient(&client, host, user, password);
        string firmware = Module1.GetFirmwareVersion(&client);
        if (firmware == null)
        {
            Console.WriteLine("camera did not answer: " + new string(Module1.GetLastErrorMessage(&client)));
            return 1;
        }
        Console.WriteLine("firmware: " + firmware);
        Console.WriteLine("model: " + new string(Module1.GetDeviceModel(&client)));
        int width = 0, height = 0;
        if (Module1.GetImageSize(&client, &width, &height))
        {
            Console.WriteLine("image: " + width + "x" + height);
        }
        if (Module1.GetSensorSize(&client, &width, &height))
        {
            Console.WriteLine("sensor: " + width + "x" + height);
        }
        if (Module1.GetH264Size(&client, &width, &height))
        {
            Console.WriteLine("H.264: " + width + "x" + height);
        }
        int count = Module1.GetStreamCount(&client);
        string[] codecs = (Module1.GetStreamCodecs(&client) ?? "").Split(',');
        // Streams are numbered from 1, and stream N takes the Nth entry of the comma-separated
        // codec list, so with codecs "H264,MJPEG" and three streams, stream 3 prints "?" as its
        // codec.
        for (int stream = 1; stream <= count; stream++)
        {
            if (Module1.GetStreamResolution(&client, stream, &width, &height))
            {
                Console.WriteLine("stream " + stream + ": " + (stream <= codecs.Length ? codecs[stream - 1] : "?") + " " + width + "x" + height);
            }
        }
        s_ValdaRenRtspStreamDefinitions definition = default;
        if (Module1.GetRtspStreamDefinition(&client, &definition))
        {
            Console.WriteLine("RTSP: " + new string((sbyte*)&definition + 272) + " " + *(int*)((byte*)&definition + 264));
        }
        return 0;
    }
}

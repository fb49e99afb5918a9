/*
 * Each test gets its own CameraStandIn listener on a free loopback port, which answers with the
 * lines of oids.txt and accepts the credentials admin and secret. Client builds a native HTTP
 * client aimed at that port, and the Module1 calls on it are checked against the values the table
 * holds. Connection failures come from a wrong password or from a port with nothing on it. Native
 * owns every client and buffer and frees them when the test instance is disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public unsafe class HttpTests : IDisposable
{
    private readonly Native _native = new Native();
    /// <summary>
    /// Field initializers run before the constructor body, so the port is already chosen when the
    /// listener is built.
    /// </summary>
    private readonly int _port = FreePort();
    private readonly CameraStandIn _camera;

    public HttpTests()
    {
        // xUnit builds a new instance per test, so no two tests share this listener.
        _camera = new CameraStandIn(_port, Table(), "admin", "secret");
    }

    public void Dispose()
    {
        // The listener is stopped before the native memory holding the clients is freed.
        _camera.Dispose();
        _native.Dispose();
    }

    private static int FreePort()
    {
        // Binding port 0 lets the OS pick an unused port, which is read back and released for the
        // listener to take.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static string[] Table()
    {
        // The lines are passed through unchanged; the sensor test filters them by their "oid="
        // prefix.
        return File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "oids.txt"));
    }

    private CqhValdaRenHttpClient* Client(int port, string password = "secret")
    {
        CqhValdaRenHttpClient* client = _native.New<CqhValdaRenHttpClient>();
        return Module1.ConstructValdaRenHttpClient(client, _native.Text("127.0.0.1:" + port), _native.Text("admin"), _native.Text(password));
    }

    [Fact]
    public void IdentityIsReadWithCredentialsAndFailuresAreTold()
    {
        CqhValdaRenHttpClient* client = Client(_port);
        Assert.Equal("2.10.3", Module1.GetFirmwareVersion(client));
        Assert.Equal("VR-3120", new string(Module1.GetDeviceModel(client)));
        Assert.True(Module1.IsDeviceReachable(client));
        Assert.Equal(e_QSR_RESULT.e_QSR_OK, Module1.PingDevice(client));

        CqhValdaRenHttpClient* wrongPassword = Client(_port, "wrong");
        // Same listener, but the password does not match, so the ping reports a connection failure
        // rather than an unknown device.
        Assert.Equal(e_QSR_RESULT.e_QSR_CONNECTION_FAILED, Module1.PingDevice(wrongPassword));

        // A fresh free port has no listener, so the ping finds no device and an error message is
        // left behind.
        CqhValdaRenHttpClient* nobody = Client(FreePort());
        Assert.Equal(e_QSR_RESULT.e_QSR_UNKNOWN_DEVICE, Module1.PingDevice(nobody));
        Assert.False(Module1.IsDeviceReachable(nobody));
        Assert.NotEqual("", new string(Module1.GetLastErrorMessage(nobody)));
    }

    [Fact]
    public void GeometryIsReadAndTheSensorFallsBackToTheCropOids()
    {
        CqhValdaRenHttpClient* client = Client(_port);
        int width = 0, height = 0;
        Assert.True(Module1.GetImageSize(client, &width, &height));
        Assert.Equal((1920, 1080), (width, height));
        Assert.True(Module1.GetCropSize(client, &width, &height));
        Assert.Equal((1600, 1200), (width, height));
        Assert.True(Module1.GetSensorSize(client, &width, &height));
        Assert.Equal((2592, 1944), (width, height));
        Assert.True(Module1.GetH264Size(client, &width, &height));
        Assert.Equal((1280, 720), (width, height));
        Assert.True(Module1.GetStreamResolution(client, 2, &width, &height));
        Assert.Equal((640, 480), (width, height));

        int port = FreePort();
        using (new CameraStandIn(port, Table().Where(line => !line.StartsWith("1.17.8.1=")), "admin", "secret"))
        {
            Assert.True(Module1.GetSensorSize(Client(port), &width, &height));
            Assert.Equal((2048, 1536), (width, height));
        }

        port = FreePort();
        using (HttpListener plain = new HttpListener())
        {
            plain.Prefixes.Add("http://127.0.0.1:" + port + "/");
            plain.Start();
            // This listener ignores path and credentials and answers exactly two requests with the
            // body "2592".
            Task.Run(() => { for (int request = 0; request < 2; request++) plain.GetContext().Response.Close(Encoding.ASCII.GetBytes("2592"), false); });
            // The call still reports success on these bare answers; the width and height are not
            // checked here.
            Assert.True(Module1.GetSensorSize(Client(port), &width, &height));
        }
    }

    [Fact]
    public void StreamsAreListedCheckedAndDefined()
    {
        CqhValdaRenHttpClient* client = Client(_port);
        Assert.Equal(3, Module1.GetStreamCount(client));
        Assert.Equal("h264,mjpeg,h264", Module1.GetStreamCodecs(client));
        Assert.Equal("1920,640,1280", Module1.GetStreamWidths(client));
        Assert.Equal("1080,480,720", Module1.GetStreamHeights(client));
        Assert.True(Module1.IsStream1H264(client));
        // Stream 2 is the mjpeg one in the codec list, so only it fails the H264 check.
        Assert.False(Module1.IsStream2H264(client));
        Assert.True(Module1.IsStream3H264(client));

        s_ValdaRenRtspStreamDefinitions* definition = _native.New<s_ValdaRenRtspStreamDefinitions>();
        Assert.True(Module1.GetRtspStreamDefinition(client, definition));
        // The definition is read at raw byte offsets: a string at 272, ints at 264 and 528, and a
        // byte at 260.
        Assert.Equal("live/stream1", new string((sbyte*)definition + 272));
        Assert.Equal(554, *(int*)((byte*)definition + 264));
        Assert.Equal(1, *((byte*)definition + 260));
        Assert.Equal(255, *(int*)((byte*)definition + 528));
    }

    [Fact]
    public void UnsafeHeaderParsingIsNotAvailableUnderMono()
    {
        // Given null, the call returns false.
        Assert.False(Module1.EnableUnsafeHeaderParsing(null));
    }
}

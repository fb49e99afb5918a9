// Stand-in for a ValdaRen network camera (a device, not rebuilt): an HTTP server on 127.0.0.1 that
// answers GET /get.oid?<oid> with <xmp>value</xmp> from a table of oid=value lines, <xmp>Err</xmp>
// for an OID the table lacks, and 401 when it has a user and password that the request's Basic
// credentials do not match. As a program: port [table [user password]]; the table defaults to
// stubs/camera/oids.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

internal sealed class CameraStandIn : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly Dictionary<string, string> _oids = new Dictionary<string, string>();
    private readonly string _authorization;

    public CameraStandIn(int port, IEnumerable<string> table, string user = null, string password = null)
    {
        foreach (string line in table)
        {
            int equals = line.IndexOf('=');
            if (equals > 0)
            {
                _oids[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
        }
        if (!string.IsNullOrEmpty(user) && password != null)
        {
            _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
        }
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            HttpListenerResponse response = context.Response;
            string body = "";
            string value;
            if (_authorization != null && context.Request.Headers["Authorization"] != _authorization)
            {
                response.StatusCode = 401;
            }
            else if (context.Request.Url.AbsolutePath != "/get.oid")
            {
                response.StatusCode = 404;
            }
            else
            {
                body = "<xmp>" + (_oids.TryGetValue(context.Request.Url.Query.TrimStart('?'), out value) ? value : "Err") + "</xmp>";
            }
            byte[] bytes = Encoding.ASCII.GetBytes(body);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }

    public void Dispose()
    {
        _listener.Close();
    }

    internal static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: camera port [table [user password]]");
            Environment.Exit(2);
        }
        string table = args.Length > 1 ? args[1] : Path.Combine("stubs", "camera", "oids.txt");
        new CameraStandIn(int.Parse(args[0]), File.ReadAllLines(table), args.Length > 3 ? args[2] : null, args.Length > 3 ? args[3] : null);
        Console.WriteLine("camera stand-in on 127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }
}

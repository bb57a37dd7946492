// Stand-in for the game's in-house ad server: a small HTTP proxy on 127.0.0.1 that answers every
// GET, whatever its host, with the file at the address's path under files/ (404 when there is none).
// Point the game at it with http_proxy=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class AdServer
{
    static readonly string root = Path.Combine(AppContext.BaseDirectory, "files");

    /// <summary>Starts serving on 127.0.0.1 (port 0 picks a free one) and returns the port.</summary>
    public static int Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string file = request.Length > 1 && Uri.TryCreate(request[1], UriKind.Absolute, out var uri)
                ? Path.Combine(root, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')) : "";
            byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
            string status = File.Exists(file) ? "200 OK" : "404 Not Found";
            byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(body);
        }
    }

    public static void Main(string[] args)
    {
        Console.WriteLine("ad server on 127.0.0.1:" + Start(args.Length > 0 ? int.Parse(args[0]) : 8080));
        Thread.Sleep(Timeout.Infinite);
    }
}

// Stand-in for the program's outside HTTP servers: one minimal HTTP/1.1 listener on loopback,
// routed by path. Any Host header is accepted, so mapped hosts (licensing.example,
// assets.service.example, bundles.example, animations.example) reach it. The SMTP stand-in
// (Smtp.cs) shares the port: a client that sends nothing in its first two seconds is greeted as
// SMTP clients expect.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

static class Program
{
    static int Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SERVERS_PORT") ?? "8765");
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();

        var stop = new CancellationTokenSource();
        Action<PosixSignalContext> onSignal = ctx => { ctx.Cancel = true; stop.Cancel(); };
        using var sigInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal);
        using var sigTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal);

        Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
        Console.Out.Flush();

        while (!stop.IsCancellationRequested)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClientAsync(stop.Token).AsTask().GetAwaiter().GetResult(); }
            catch (OperationCanceledException) { break; }
            Task.Run(() => Serve(client));
        }
        listener.Stop();
        return 0;
    }

    // One request per connection; the reply closes it.
    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                if (!client.Client.Poll(2000000, SelectMode.SelectRead)) { Smtp.Serve(stream); return; }
                string requestLine = ReadLine(stream);
                if (string.IsNullOrEmpty(requestLine)) return;
                Console.Error.WriteLine(requestLine);
                int length = 0;
                for (string header; !string.IsNullOrEmpty(header = ReadLine(stream)); )
                    if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        length = int.Parse(header.Substring(15).Trim());
                byte[] body = new byte[length];
                stream.ReadExactly(body, 0, length);

                string[] parts = requestLine.Split(' ');
                string[] target = (parts.Length > 1 ? parts[1] : "").Split('?', 2);
                string path = target[0], query = target.Length > 1 ? target[1] : "", form = Encoding.UTF8.GetString(body);
                byte[] file = Bundles.Reply(path);
                if (file != null)
                {
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: " + file.Length + "\r\nConnection: close\r\n\r\n"));
                    stream.Write(file);
                    return;
                }
                int status = 200;
                string json = path.StartsWith(Licensing.PathPrefix, StringComparison.Ordinal)
                    ? Licensing.Reply(path.Substring(Licensing.PathPrefix.Length), form)
                    : AssetService.Reply(path, query, form, out status);

                byte[] content = Encoding.UTF8.GetBytes(json ?? "Not Found");
                string head = (json == null ? "HTTP/1.1 404 Not Found\r\nContent-Type: text/plain"
                        : "HTTP/1.1 " + status + " " + (HttpStatusCode)status + "\r\nContent-Type: application/json")
                    + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                stream.Write(content);
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is System.Security.Authentication.AuthenticationException)
            {
                Console.Error.WriteLine("bad request: " + e.Message);
            }
        }
    }

    static string ReadLine(Stream stream)
    {
        var line = new StringBuilder();
        for (int b; (b = stream.ReadByte()) >= 0 && b != '\n'; )
            if (b != '\r') line.Append((char)b);
        return line.ToString();
    }
}

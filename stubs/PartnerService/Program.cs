// Stand-in for the partner web service (the activation page PanelSettingsScript.CheckUsername calls):
// a small replacement, listening on 127.0.0.1, that the game reaches through HTTP_PROXY. It answers
// 2 the first time a game code is activated and 1 after that; any other request gets 404, so the
// promo page of PromoCodeScript stays unreachable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class PartnerService
{
    const string Host = "partner.example";
    static readonly HashSet<string> activated = new HashSet<string>();

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8099;
        Start(port);
        Console.WriteLine("Partner service on 127.0.0.1:" + port + " (set HTTP_PROXY=http://127.0.0.1:" + port + ")");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on 127.0.0.1 at that port (0: any free one) and serves in the background.</summary>
    public static TcpListener Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        });
        return listener;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
            string hostHeader = null, line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) hostHeader = line.Substring(5).Trim();
            string body = requestLine.Length > 1 ? Answer(requestLine[1], hostHeader) : null;
            byte[] content = Encoding.ASCII.GetBytes(body ?? "not found");
            string head = "HTTP/1.1 " + (body == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: text/plain\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(content);
        }
    }

    /// <summary>"2" for a game code seen the first time, "1" after; null for any other request.</summary>
    static string Answer(string target, string hostHeader)
    {
        Uri uri;
        if (!Uri.TryCreate(target, UriKind.Absolute, out uri) && !Uri.TryCreate("http://" + hostHeader + target, UriKind.Absolute, out uri)) return null;
        if (uri.Host != Host) return null;
        string code = null;
        foreach (string pair in uri.Query.TrimStart('?').Split('&'))
            if (pair.StartsWith("game_code=")) code = Uri.UnescapeDataString(pair.Substring(10).Replace('+', ' '));
        if (string.IsNullOrEmpty(code)) return null;
        lock (activated) return activated.Add(code) ? "2" : "1";
    }
}

// Stand-in for the app's download server: serves the files under downloads/ (copied beside the
// program) over HTTP on 127.0.0.1, and takes proxy requests (absolute URLs), so that with the proxy
// setting pointed at it, a request for any host's /a/b is answered from downloads/a/b.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class DownloadServer {
    // Starts serving root (downloads/ beside the program when null) and returns the server's address.
    public static Uri Start(string root = null) {
        root ??= Path.Combine(AppContext.BaseDirectory, "downloads");
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(async () => {
            while (true) {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client, root));
            }
        });
        return new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
    }

    static void Serve(TcpClient client, string root) {
        using (client)
        using (NetworkStream stream = client.GetStream()) {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string path = request.Length > 1 ? new Uri(new Uri("http://localhost/"), request[1]).AbsolutePath : "/";
            string file = Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/'));
            byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not Found");
            string status = File.Exists(file) ? "200 OK" : "404 Not Found";
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(body);
        }
    }
}

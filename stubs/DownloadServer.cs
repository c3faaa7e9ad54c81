// Stand-in for the app's download server: serves the files under downloads/ (copied beside the
// program) over HTTPS on 127.0.0.1, as a proxy that opens tunnels (CONNECT), so that with the proxy
// setting pointed at it, a request for any host's https://host/a/b is answered from downloads/a/b.
// Its certificate is made at start; the WWW stand-in trusts it as the device's store would.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

public static class DownloadServer {
    public static readonly X509Certificate2 Certificate = MakeCertificate();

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

    static X509Certificate2 MakeCertificate() {
        using RSA key = RSA.Create(2048);
        var request = new CertificateRequest("CN=download server stand-in", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
    }

    static void Serve(TcpClient client, string root) {
        using (client)
        using (NetworkStream network = client.GetStream()) {
            if (ReadRequest(network)[0] != "CONNECT") {
                Answer(network, "403 Forbidden", Encoding.ASCII.GetBytes("HTTPS only"));
                return;
            }
            network.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n"));
            using var tls = new SslStream(network);
            tls.AuthenticateAsServer(Certificate);
            string[] request = ReadRequest(tls);
            string path = request.Length > 1 ? new Uri(new Uri("http://localhost/"), request[1]).AbsolutePath : "/";
            string file = Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/'));
            if (File.Exists(file)) Answer(tls, "200 OK", File.ReadAllBytes(file));
            else Answer(tls, "404 Not Found", Encoding.ASCII.GetBytes("Not Found"));
        }
    }

    // Reads the request line and skips the headers, a byte at a time so nothing after them is taken.
    static string[] ReadRequest(Stream stream) {
        string first = null, line;
        do {
            var text = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n') if (b != '\r') text.Append((char)b);
            line = text.ToString();
            first ??= line;
        } while (line.Length > 0);
        return first.Split(' ');
    }

    static void Answer(Stream stream, string status, byte[] body) {
        stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
        stream.Write(body);
    }
}

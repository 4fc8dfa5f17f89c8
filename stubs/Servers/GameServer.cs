// Stand-in for the game's web server: level uploads and purchase verification, on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Servers
{
    /// <summary>
    /// Answers HTTP on a loopback port from a background loop that Start begins, replying by
    /// request path; Stop closes the listener, and the loop returns once waiting for a request
    /// throws.
    /// </summary>
    public class GameServer
    {
        readonly HttpListener listener = new HttpListener();
        public string Url { get; }
        /// <summary>Where uploaded files are stored under their own names.</summary>
        public string UploadFolder { get; set; }

        GameServer(int port) { Url = "http://127.0.0.1:" + port; }

        public static GameServer Start(int port)
        {
            var server = new GameServer(port);
            server.listener.Prefixes.Add(server.Url + "/");
            server.listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        public void Stop() { listener.Close(); }

        async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                var (status, text) = context.Request.Url.AbsolutePath switch
                {
                    "/uploads/upload.php" => Upload(context.Request),
                    // Never verified: the answer is not the device hash the game waits for.
                    "/iapVerification.php" => (200, "REFUSED"),
                    _ => (404, "Not found"),
                };
                context.Response.StatusCode = status;
                var bytes = Encoding.UTF8.GetBytes(text);
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
        }

        /// <summary>Stores the multipart form's part that carries a file name.</summary>
        (int, string) Upload(HttpListenerRequest request)
        {
            // Latin-1 keeps one char a byte, so the file's bytes come back unchanged.
            string body = new StreamReader(request.InputStream, Encoding.Latin1).ReadToEnd();
            string boundary = "--" + Regex.Match(request.ContentType, "boundary=\"?([^\";]+)").Groups[1].Value;
            foreach (var part in body.Split(boundary))
            {
                int headerEnd = part.IndexOf("\r\n\r\n");
                if (headerEnd < 0) continue;
                string headers = part.Substring(0, headerEnd);
                var file = Regex.Match(headers, "filename=\"?([^\";\r\n]+)");
                if (!file.Success) continue;
                var encoded = Regex.Match(headers, "filename\\*=utf-8''([^;\r\n]+)", RegexOptions.IgnoreCase);
                string name = encoded.Success ? Uri.UnescapeDataString(encoded.Groups[1].Value) : file.Groups[1].Value;
                // Skips the blank line that ends the headers and drops the CRLF that comes before
                // the next boundary.
                string data = part.Substring(headerEnd + 4, part.Length - headerEnd - 6);
                Directory.CreateDirectory(UploadFolder);
                File.WriteAllBytes(Path.Combine(UploadFolder, Path.GetFileName(name)), Encoding.Latin1.GetBytes(data));
                return (200, "OK");
            }
            return (400, "No file");
        }
    }
}

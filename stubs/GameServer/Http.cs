// Stand-in for the game server's HTTP side: files (profile pictures, asset bundles) served from a folder, picture uploads.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GameServer
{
    public partial class Server
    {
        HttpListener http;

        void StartHttp()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "images_profil_avatars"));
            http = new HttpListener();
            http.Prefixes.Add("http://" + Host + ":" + HttpPort + "/");
            http.Start();
            var listener = http;
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    try { Serve(ctx); } catch (Exception e) { Write("http error: " + e.Message); }
                    finally { try { ctx.Response.Close(); } catch { } }
                }
            });
        }

        void StopHttp()
        {
            try { http?.Close(); } catch { }
            http = null;
        }

        void Serve(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            var res = ctx.Response;
            string root = Path.GetFullPath(Folder) + Path.DirectorySeparatorChar;
            if (req.HttpMethod == "POST" && req.Url.AbsolutePath == "/upload")
            {
                var body = new MemoryStream();
                req.InputStream.CopyTo(body);
                var saved = SaveUpload(body.ToArray(), req.ContentType ?? "", Path.Combine(root, "images_profil_avatars"));
                Write(saved != null ? "upload saved: " + saved : "upload without a \"theFile\" part");
                Reply(res, saved != null ? 200 : 400, Encoding.UTF8.GetBytes(saved != null ? "OK" : "no file"), "text/plain");
                return;
            }
            string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(req.Url.AbsolutePath).TrimStart('/')));
            if (req.HttpMethod != "GET" || !file.StartsWith(root) || !File.Exists(file))
            {
                Reply(res, 404, Encoding.UTF8.GetBytes("Not found"), "text/plain");
                return;
            }
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Reply(res, 200, File.ReadAllBytes(file), ext == ".jpg" || ext == ".jpeg" ? "image/jpeg" : ext == ".png" ? "image/png" : "application/octet-stream");
        }

        static void Reply(HttpListenerResponse res, int status, byte[] data, string type)
        {
            res.StatusCode = status;
            res.ContentType = type;
            res.ContentLength64 = data.Length;
            res.OutputStream.Write(data, 0, data.Length);
        }

        // Finds the multipart part named "theFile" and writes it under `folder` with its file name; returns the path or null.
        static string SaveUpload(byte[] body, string contentType, string folder)
        {
            var m = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?");
            if (!m.Success) return null;
            byte[] mark = Encoding.ASCII.GetBytes("--" + m.Groups[1].Value);
            int at = IndexOf(body, mark, 0);
            while (at >= 0)
            {
                int head = at + mark.Length + 2, next = IndexOf(body, mark, head);
                int split = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), head);
                if (next < 0 || split < 0 || split > next) return null;
                string headers = Encoding.UTF8.GetString(body, head, split - head);
                if (Regex.IsMatch(headers, "(^|[;\\s])name=\"?theFile\"?(;|\\s|$)"))
                {
                    var fn = Regex.Match(headers, "filename=\"?([^\";\r\n]+)\"?");
                    string name = Path.GetFileName(fn.Success ? fn.Groups[1].Value : "upload.jpg");
                    int start = split + 4, length = next - 2 - start;
                    Directory.CreateDirectory(folder);
                    string path = Path.Combine(folder, name);
                    using (var f = File.Create(path)) f.Write(body, start, Math.Max(0, length));
                    return path;
                }
                at = next;
            }
            return null;
        }

        static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (int i = Math.Max(0, from); i <= hay.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && hay[i + j] == needle[j]) j++;
                if (j == needle.Length) return i;
            }
            return -1;
        }
    }
}

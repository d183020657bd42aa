// Replacement of the server owner's music web service, which is not part of this project: it answers
// /api/GetUserMusic?playerName=UID with the URL that a plain data file (UID=URL lines) sets for that
// account, "None" for others, and serves the music files of one folder under /music/.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class MusicService
{
    public const string Address = "http://127.0.0.1:5000/";
    static HttpListener listener;

    public static void Start(string folder = null)
    {
        if (listener != null) return;
        folder ??= Path.Combine(AppContext.BaseDirectory, "music");
        listener = new HttpListener();
        listener.Prefixes.Add(Address);
        listener.Start();
        new Thread(() =>
        {
            while (true) Answer(listener.GetContext(), folder);
        }) { IsBackground = true }.Start();
    }

    static void Answer(HttpListenerContext context, string folder)
    {
        string path = context.Request.Url.AbsolutePath;
        byte[] body = null;
        if (path == "/api/GetUserMusic")
        {
            string uid = context.Request.QueryString["playerName"];
            string url = File.ReadAllLines(Path.Combine(folder, "users.txt")).Select(line => line.Split('=', 2))
                .FirstOrDefault(kv => kv.Length == 2 && kv[0].Trim() == uid)?[1].Trim();
            body = Encoding.UTF8.GetBytes(url ?? "None");
        }
        else if (path.StartsWith("/music/") && File.Exists(Path.Combine(folder, Path.GetFileName(path))))
            body = File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(path)));
        if (body == null) context.Response.StatusCode = 404;
        else context.Response.OutputStream.Write(body);
        context.Response.Close();
    }
}

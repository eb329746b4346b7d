// Stands in for the game's stats host (https://stats.example): the consent text, the anonymous
// consent counters and the remote config, served from files in this folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

class Program
{
    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PORT") ?? "5080";
        // Data files: SERVER_DATA, else stubs/server under the working dir (dotnet run from the repo
        // root), else the working dir itself.
        string data = Environment.GetEnvironmentVariable("SERVER_DATA");
        if (string.IsNullOrEmpty(data))
        {
            data = File.Exists(Path.Combine("stubs", "server", "consent.txt")) ? Path.Combine("stubs", "server") : ".";
        }
        string logPath = Environment.GetEnvironmentVariable("STATS_LOG") ?? "server.log";
        Dictionary<string, int> hits = new Dictionary<string, int>();

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("[server] listening on http://127.0.0.1:" + port + "/ data " + Path.GetFullPath(data));

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string path = context.Request.Url.AbsolutePath;
            string answer = null;
            if (context.Request.HttpMethod == "GET")
            {
                if (path == "/activeG_ANDROID_HOP")
                {
                    answer = File.ReadAllText(Path.Combine(data, "consent.txt")).Trim();
                }
                else if (path == "/config_hop_android")
                {
                    answer = File.ReadAllText(Path.Combine(data, "config.json"));
                }
                else if (path.StartsWith("/g_hop_android_"))
                {
                    string name = path.Substring("/g_hop_android_".Length);
                    hits[name] = hits.TryGetValue(name, out int count) ? count + 1 : 1;
                    string line = "hit " + name + " " + hits[name];
                    Console.WriteLine(line);
                    File.AppendAllText(logPath, line + Environment.NewLine);
                    answer = "ok";
                }
            }

            byte[] body = Encoding.UTF8.GetBytes(answer ?? "not found");
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}

// Stands in for Unity's WWW: a real HTTP GET, finished inside the constructor (3 s timeout).
// Env var STATS_HOST (e.g. http://127.0.0.1:5080) replaces the code's server prefix
// https://stats.example; only this machine is contacted, other hosts answer with an error.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        const string serverPrefix = "https://stats.example";

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

        public readonly string url;
        public bool isDone { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            string host = Environment.GetEnvironmentVariable("STATS_HOST");
            if (!string.IsNullOrEmpty(host) && url.StartsWith(serverPrefix, StringComparison.Ordinal))
            {
                url = host.TrimEnd('/') + url.Substring(serverPrefix.Length);
            }
            this.url = url;
            text = string.Empty;
            try
            {
                Uri uri = new Uri(url);
                if (!uri.IsLoopback)
                {
                    error = "Cannot resolve destination host";
                }
                else
                {
                    using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri)))
                    using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
                    {
                        text = reader.ReadToEnd();
                        if (!response.IsSuccessStatusCode)
                        {
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                text = string.Empty;
                error = e is System.Threading.Tasks.TaskCanceledException ? "Request timeout" : e.Message;
            }
            isDone = true;
        }

        /// <summary>
        /// Empty, because the request has already ended in the constructor, whereas Unity's Dispose
        /// releases the request behind the object.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

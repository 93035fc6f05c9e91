// Stand-in for Unity's web request (UnityEngine.Networking): a real HTTP GET. UNITY_HOSTS maps host
// names to addresses on this machine ("game.res.example=http://127.0.0.1:8000", comma-separated);
// a name it does not map does not resolve.
using System;
using System.Linq;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            Success,
            ConnectionError,
            ProtocolError
        }

        Uri uri;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { uri = new Uri(uri) };

        public bool isDone { get; private set; }

        public Result result { get; private set; }

        public string error { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        /// <summary>
        /// Done when it returns; the coroutine that yields it goes on at the next frame.
        /// </summary>
        public UnityWebRequest SendWebRequest()
        {
            isDone = true;
            var host = (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "").Split(',')
                .Select(pair => pair.Split('=')).FirstOrDefault(pair => pair[0] == uri.Host);
            if (host == null)
            {
                result = Result.ConnectionError;
                error = "Cannot resolve destination host";
                return this;
            }

            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                var response = client.GetAsync(new Uri(new Uri(host[1]), uri.PathAndQuery)).Result;
                downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = response.IsSuccessStatusCode ? null : $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.GetBaseException().Message;
            }

            return this;
        }

        public void Dispose() => downloadHandler.text = null;
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}

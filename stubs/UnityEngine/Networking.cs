// Stand-in for the Unity engine: UnityEngine.Networking. UnityWebRequest really sends its request
// over HTTP when Send is called and waits for the answer (game time stands still meanwhile).
// The setting UNITY_URL_MAP="FROM=TO" sends a request whose address starts with FROM to TO instead,
// so the fixed address a script names can point at a server on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler { public byte[] data { get; internal set; } }
    public class DownloadHandler { public string text { get; internal set; } = ""; }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url, method;
        public UploadHandler uploadHandler { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public static UnityWebRequest Put(string uri, string bodyData)
            => new UnityWebRequest { url = uri, method = "PUT", uploadHandler = new UploadHandler { data = Encoding.UTF8.GetBytes(bodyData) } };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public AsyncOperation Send()
        {
            var map = Environment.GetEnvironmentVariable("UNITY_URL_MAP")?.Split('=', 2);
            string target = map?.Length == 2 && url.StartsWith(map[0]) ? map[1] + url.Substring(map[0].Length) : url;
            var message = new HttpRequestMessage(new HttpMethod(method), target) { Content = new ByteArrayContent(uploadHandler.data) };
            foreach (var h in headers)
                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value)) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            try
            {
                using var response = client.Send(message);
                downloadHandler.text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                isHttpError = (int)response.StatusCode >= 400;
                Engine.Print($"{method} {target}: {(int)response.StatusCode}");
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                isNetworkError = true;
                Engine.Print($"{method} {target}: {e.Message}");
            }
            return new AsyncOperation { isDone = true };
        }
    }
}

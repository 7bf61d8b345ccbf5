// Stand-in for the Unity engine, not Unity itself: UnityWebRequest and WWWForm, handed on to HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url;
        readonly HttpContent content;

        UnityWebRequest(string url, HttpContent content) => (this.url, this.content) = (url, content);

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, new FormUrlEncodedContent(formData.fields));

        public int timeout;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        /// <summary>
        /// Each call starts another send of the same request, where Unity refuses a second
        /// SendWebRequest on one request with an exception.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Task.Run(Send) };

        async Task Send()
        {
            using var cancel = new CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : Timeout.InfiniteTimeSpan);
            try
            {
                var response = content == null ? await client.GetAsync(url, cancel.Token) : await client.PostAsync(url, content, cancel.Token);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                isHttpError = !response.IsSuccessStatusCode;
                if (isHttpError) error = $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }

        public void Dispose() => content?.Dispose();
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }
}

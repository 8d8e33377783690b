// Stand-in for the Unity engine's web requests (WWW, UnityWebRequest), written from the calls the
// game's scripts make. They make real HTTP GET requests; a coroutine waiting on one resumes once
// it is done (the first check waits for the answer, so runs stay repeatable).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal static class Http
    {
        /// <summary>
        /// Here a request gives up after ten seconds and is reported as a network error; Unity's
        /// WWW and UnityWebRequest have no timeout unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        internal sealed class Result
        {
            public byte[] bytes = new byte[0];
            public string error;
            public bool networkError, httpError;
        }

        internal static Task<Result> Get(string url) => Task.Run(async () =>
        {
            var r = new Result();
            try
            {
                var response = await client.GetAsync(url);
                r.bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                {
                    r.httpError = true;
                    r.error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                r.networkError = true;
                r.error = e.InnerException?.Message ?? e.Message;
            }
            return r;
        });

        internal static Result Wait(Task<Result> task)
        {
            task.Wait();
            return task.Result;
        }
    }

    public sealed class WWW : CustomYieldInstruction
    {
        readonly Task<Http.Result> request;
        public WWW(string url) { request = Http.Get(url); }
        public override bool keepWaiting => Http.Wait(request) == null;
        public byte[] bytes => Http.Wait(request).bytes;

        /// <summary>Reads the PNG's width and height into the texture (no pixels are kept).</summary>
        public void LoadImageIntoTexture(Texture2D tex)
        {
            byte[] b = bytes;
            // Data that is not a PNG is ignored here, whereas Unity's LoadImageIntoTexture also
            // decodes JPG.
            if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return;
            tex.width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
            tex.height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
        }
    }
}

namespace UnityEngine.Networking
{
    public sealed class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(data);
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;
        public override bool isDone => request.Finish();
    }

    public sealed class UnityWebRequest
    {
        readonly string url;
        Task<Http.Result> task;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Http.Get(url);
            return new UnityWebRequestAsyncOperation { request = this };
        }

        internal bool Finish()
        {
            var r = Http.Wait(task);
            downloadHandler.data = r.bytes;
            isNetworkError = r.networkError;
            isHttpError = r.httpError;
            error = r.error;
            return true;
        }
    }
}

// Stand-in for CI.HttpClient (an asset, not on NuGet): the client, base request, response, content
// types and main-thread dispatcher around src/CI's own HttpRequest. Requests go out on a worker
// thread through HttpWebRequest (which .NET runs on System.Net.Http); callbacks are handed back to
// the engine's main loop by the Dispatcher, as the asset does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using CI.HttpClient.Core;
using UnityEngine;

namespace CI.HttpClient
{
    public class HttpClient
    {
        public int DownloadBlockSize = 10000;
        public int UploadBlockSize = 10000;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();

        static Dispatcher _dispatcher;
        readonly List<HttpWebRequest> _requests = new List<HttpWebRequest>();

        public HttpClient()
        {
            if (_dispatcher == null)
                _dispatcher = new GameObject("HttpClientDispatcher").AddComponent<Dispatcher>();
        }

        public void Get(Uri uri, HttpCompletionOption completionOption, Action<HttpResponseMessage> responseCallback)
        {
            HttpRequest request = new HttpRequest(HttpAction.Get, CreateRequest(uri), _dispatcher);
            Task.Run(() => request.Execute(completionOption, responseCallback, DownloadBlockSize));
        }

        public void Post(Uri uri, IHttpContent content, HttpCompletionOption completionOption, Action<HttpResponseMessage> responseCallback, Action<UploadStatusMessage> uploadStatusCallback = null)
        {
            HttpRequest request = new HttpRequest(HttpAction.Post, CreateRequest(uri), _dispatcher);
            Task.Run(() => request.Execute(content, completionOption, responseCallback, uploadStatusCallback, DownloadBlockSize, UploadBlockSize));
        }

        /// <summary>Aborts every request of this client still in flight; each reports an error response.</summary>
        public void Abort()
        {
            lock (_requests)
            {
                foreach (HttpWebRequest request in _requests)
                    request.Abort();
                _requests.Clear();
            }
        }

        HttpWebRequest CreateRequest(Uri uri)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            foreach (KeyValuePair<string, string> header in Headers)
                request.Headers[header.Key] = header.Value;
            lock (_requests)
                _requests.Add(request);
            return request;
        }
    }

    public class HttpResponseMessage
    {
        public HttpStatusCode StatusCode;
        public Exception Exception;
        internal byte[] Data = new byte[0];

        public bool IsSuccessStatusCode
        {
            get { return (int)StatusCode >= 200 && (int)StatusCode <= 299; }
        }

        public byte[] ReadAsByteArray()
        {
            return Data;
        }

        public string ReadAsString()
        {
            return Encoding.UTF8.GetString(Data);
        }
    }

    public class UploadStatusMessage
    {
        public long ContentLength;
        public long TotalContentUploaded;
    }

    public class ByteArrayContent : IHttpContent
    {
        readonly byte[] _content;
        readonly string _mediaType;

        public ByteArrayContent(byte[] content, string mediaType)
        {
            _content = content;
            _mediaType = mediaType;
        }

        public ContentReadAction ContentReadAction { get { return ContentReadAction.Single; } }
        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        public long GetContentLength() { return _content.Length; }
        public string GetContentType() { return _mediaType; }
        public Stream ReadAsStream() { return new MemoryStream(_content); }
    }

    public class StringContent : ByteArrayContent
    {
        public StringContent(string content, Encoding encoding, string mediaType)
            : base(encoding.GetBytes(content), mediaType + "; charset=" + encoding.WebName) { }
    }

    public class FormUrlEncodedContent : ByteArrayContent
    {
        public FormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
            : base(Encoding.UTF8.GetBytes(string.Join("&", nameValueCollection.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value)))), "application/x-www-form-urlencoded") { }
    }

    /// <summary>Runs the queued response callbacks on the engine's main thread, in its Update.</summary>
    public class Dispatcher : MonoBehaviour, IDispatcher
    {
        readonly Queue<Action> _queue = new Queue<Action>();

        public void Enqueue(Action action)
        {
            lock (_queue)
                _queue.Enqueue(action);
        }

        void Update()
        {
            while (true)
            {
                Action action;
                lock (_queue)
                {
                    if (_queue.Count == 0) return;
                    action = _queue.Dequeue();
                }
                action();
            }
        }
    }
}

namespace CI.HttpClient.Core
{
    public abstract class HttpBase
    {
        protected HttpWebRequest _request;
        protected IDispatcher _dispatcher;

        protected void SetMethod(HttpAction httpAction)
        {
            _request.Method = httpAction.ToString().ToUpperInvariant();
        }

        protected void SetContentHeaders(IHttpContent content)
        {
            _request.ContentLength = content.GetContentLength();
            _request.ContentType = content.GetContentType();
            foreach (KeyValuePair<string, string> header in content.Headers)
                _request.Headers[header.Key] = header.Value;
        }

        protected void HandleRequestWrite(IHttpContent content, Action<UploadStatusMessage> uploadStatusCallback, int uploadBlockSize)
        {
            using (Stream requestStream = _request.GetRequestStream())
            using (Stream contentStream = content.ReadAsStream())
            {
                byte[] buffer = new byte[uploadBlockSize];
                long total = 0;
                int read;
                while ((read = contentStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    requestStream.Write(buffer, 0, read);
                    total += read;
                    if (uploadStatusCallback != null)
                    {
                        UploadStatusMessage message = new UploadStatusMessage { ContentLength = content.GetContentLength(), TotalContentUploaded = total };
                        _dispatcher.Enqueue(() => uploadStatusCallback(message));
                    }
                }
            }
        }

        /// <summary>
        /// AllResponseContent hands over the whole body once; StreamResponseContent hands over each
        /// block as it is read. A status outside 2xx throws here and becomes an error response.
        /// </summary>
        protected void HandleResponseRead(Action<HttpResponseMessage> responseCallback, HttpCompletionOption completionOption, int downloadBlockSize)
        {
            using (HttpWebResponse response = (HttpWebResponse)_request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                MemoryStream all = new MemoryStream();
                byte[] buffer = new byte[downloadBlockSize];
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    if (completionOption == HttpCompletionOption.StreamResponseContent)
                        RaiseResponse(responseCallback, new HttpResponseMessage { StatusCode = response.StatusCode, Data = buffer.Take(read).ToArray() });
                    else
                        all.Write(buffer, 0, read);
                }
                if (completionOption == HttpCompletionOption.AllResponseContent)
                    RaiseResponse(responseCallback, new HttpResponseMessage { StatusCode = response.StatusCode, Data = all.ToArray() });
            }
        }

        protected void RaiseErrorResponse(Action<HttpResponseMessage> responseCallback, Exception exception)
        {
            HttpResponseMessage message = new HttpResponseMessage { Exception = exception };
            HttpWebResponse response = (exception as WebException)?.Response as HttpWebResponse;
            if (response != null)
            {
                message.StatusCode = response.StatusCode;
                using (MemoryStream body = new MemoryStream())
                {
                    try { response.GetResponseStream().CopyTo(body); } catch (Exception) { }
                    message.Data = body.ToArray();
                }
            }
            RaiseResponse(responseCallback, message);
        }

        void RaiseResponse(Action<HttpResponseMessage> responseCallback, HttpResponseMessage message)
        {
            if (responseCallback != null)
                _dispatcher.Enqueue(() => responseCallback(message));
        }
    }
}

// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through System.Net.Http.HttpClient. WWW(url)
// GETs, WWW(url, form) POSTs the form (form-urlencoded), WWW(url, data, headers) POSTs data
// (GETs when data is null).
// isDone turns true when the whole response arrived (a coroutine that yields a WWW waits for it).
// Asking isDone waits for the response (at most 30 s, then the request fails with a timeout), so
// a request ends on the same frame in every run however fast the server answers.
// text, bytes, error, responseHeaders (names upper-cased, as Unity gives them; repeated
// Set-Cookie lines joined by '\n') are read after that. texture is a blank Texture2D: images are
// not decoded here.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Fields sent form-urlencoded, UTF-8, in the order they were added.
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                StringBuilder body = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in m_Fields)
                {
                    if (body.Length > 0) body.Append('&');
                    body.Append(WebUtility.UrlEncode(pair.Key)).Append('=').Append(WebUtility.UrlEncode(pair.Value));
                }
                return Encoding.UTF8.GetBytes(body.ToString());
            }
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseCookies = false, UseProxy = false });

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        readonly ManualResetEventSlim m_Finished = new ManualResetEventSlim(false);
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        Texture2D m_Texture;

        public string url { get; private set; }

        public WWW(string url) : this(url, (byte[])null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            HttpRequestMessage request;
            try
            {
                request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
            }
            catch (Exception e)
            {
                Finish(null, null, e.Message);
                return;
            }
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (request.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        request.Content.Headers.Remove(header.Key);
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
            }
            Task.Run(() => Send(request));
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    AddHeaders(headers, response.Headers);
                    AddHeaders(headers, response.Content.Headers);
                    string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    Finish(body, headers, error);
                }
            }
            catch (Exception e)
            {
                // A failed connection reports the base .NET exception's message, so its wording
                // differs from the error texts Unity's own transport gives.
                Finish(null, null, e is OperationCanceledException ? "Aborted" : e.GetBaseException().Message);
            }
        }

        static void AddHeaders(Dictionary<string, string> into, System.Net.Http.Headers.HttpHeaders from)
        {
            foreach (KeyValuePair<string, IEnumerable<string>> header in from)
            {
                string name = header.Key.ToUpperInvariant();
                into[name] = string.Join(name == "SET-COOKIE" ? "\n" : ", ", header.Value);
            }
        }

        void Finish(byte[] body, Dictionary<string, string> headers, string error)
        {
            if (body != null) m_Bytes = body;
            if (headers != null) m_ResponseHeaders = headers;
            m_Error = error;
            m_Done = true;
            m_Finished.Set();
        }

        public bool isDone
        {
            get
            {
                if (!m_Done && !m_Finished.Wait(TimeSpan.FromSeconds(30)))
                {
                    m_Cancel.Cancel();
                    m_Finished.Wait();
                    if (m_Error == "Aborted") m_Error = "Request timeout";
                }
                return m_Done;
            }
        }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
        public Dictionary<string, string> responseHeaders { get { return m_Done ? m_ResponseHeaders : new Dictionary<string, string>(); } }

        public Texture2D texture
        {
            get
            {
                if ((object)m_Texture == null)
                {
                    m_Texture = new Texture2D(0, 0);
                    m_Texture.name = url;
                }
                return m_Texture;
            }
        }

        public void Dispose()
        {
            if (!m_Done) m_Cancel.Cancel();
        }
    }
}

// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through System.Net.Http.HttpClient. WWW(url)
// GETs, WWW(url, form) POSTs the form, WWW(url, data, headers) POSTs data (GETs when data is null).
// isDone turns true when the whole response arrived (a coroutine that yields a WWW waits for it);
// text, bytes, error, responseHeaders (names upper-cased, as Unity gives them; repeated
// Set-Cookie lines joined by '\n') are read after that. texture is a blank Texture2D: images are
// not decoded here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> m_Names = new List<string>();
        readonly List<byte[]> m_Values = new List<byte[]>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        bool m_Multipart;
        readonly string m_Boundary = "----UnityBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            m_Names.Add(fieldName);
            m_Values.Add(e.GetBytes(value ?? ""));
            m_FileNames.Add(null);
            m_Types.Add("text/plain; charset=\"utf-8\"");
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Names.Add(fieldName);
            m_Values.Add(contents);
            m_FileNames.Add(fileName ?? "file.dat");
            m_Types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream stream = new MemoryStream();
                if (m_Multipart)
                {
                    for (int i = 0; i < m_Names.Count; i++)
                    {
                        StringBuilder part = new StringBuilder();
                        part.Append("--").Append(m_Boundary).Append("\r\n");
                        part.Append("Content-Disposition: form-data; name=\"").Append(m_Names[i]).Append('"');
                        if (m_FileNames[i] != null) part.Append("; filename=\"").Append(m_FileNames[i]).Append('"');
                        part.Append("\r\nContent-Type: ").Append(m_Types[i]).Append("\r\n\r\n");
                        Write(stream, Encoding.UTF8.GetBytes(part.ToString()));
                        Write(stream, m_Values[i]);
                        Write(stream, Encoding.UTF8.GetBytes("\r\n"));
                    }
                    Write(stream, Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n"));
                }
                else
                {
                    for (int i = 0; i < m_Names.Count; i++)
                    {
                        if (i > 0) stream.WriteByte((byte)'&');
                        Write(stream, Encoding.UTF8.GetBytes(WebUtility.UrlEncode(m_Names[i]) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(m_Values[i]))));
                    }
                }
                return stream.ToArray();
            }
        }

        static void Write(MemoryStream stream, byte[] bytes) { stream.Write(bytes, 0, bytes.Length); }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseCookies = false, UseProxy = false });

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        Texture2D m_Texture;

        public string url { get; private set; }

        public WWW(string url) : this(url, (byte[])null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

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
        }

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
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

// Stand-in for Unity's engine: WWW and WWWForm, real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Posted url-encoded, or as multipart form data once binary data is added.</summary>
    public class WWWForm
    {
        readonly List<(string name, string value)> fields = new List<(string, string)>();
        readonly List<(string name, byte[] data, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) => fields.Add((fieldName, value));
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => files.Add((fieldName, contents, fileName, mimeType));

        internal HttpContent Content()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields.ConvertAll(f => new KeyValuePair<string, string>(f.name, f.value)));
            var content = new MultipartFormDataContent();
            foreach (var f in fields) content.Add(new StringContent(f.value), f.name);
            foreach (var f in files)
            {
                var part = new ByteArrayContent(f.data);
                part.Headers.ContentType = new MediaTypeHeaderValue(f.mimeType);
                content.Add(part, f.name, f.fileName);
            }
            return content;
        }
    }

    /// <summary>A POST started at once; a coroutine yielding it resumes once the answer is in. error is null on success.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<HttpResponseMessage> request;
        byte[] body;
        string fault;

        public WWW(string url, WWWForm form) { request = http.PostAsync(url, form.Content()); }

        /// <summary>
        /// Reading error, text or size blocks until the answer has arrived, unlike Unity's WWW,
        /// which does not block on these reads.
        /// </summary>
        public string error { get { Finish(); return fault; } }
        public string text { get { Finish(); return Encoding.UTF8.GetString(body); } }
        public int size { get { Finish(); return body.Length; } }

        /// <summary>Waits for the answer.</summary>
        internal bool Finish()
        {
            if (body != null) return true;
            try
            {
                var response = request.Result;
                body = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) fault = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                body = new byte[0];
                fault = e.GetBaseException().Message;
            }
            return true;
        }
    }
}

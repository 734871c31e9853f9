// Stand-in for the Unity engine: WWW and WWWForm over real HTTP (System.Net.Http.HttpClient). The request
// is made synchronously when the WWW is constructed, so a coroutine yielding it goes on (next frame) with
// the answer in hand and runs are repeatable. A form is POSTed as application/x-www-form-urlencoded.
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };

        public string error { get; }
        public string text { get; } = "";
        public override bool keepWaiting => false;

        public WWW(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
                using (HttpResponseMessage response = client.Send(request))
                using (var reader = new System.IO.StreamReader(response.Content.ReadAsStream(), System.Text.Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (System.Exception ex) { error = ex.InnerException?.Message ?? ex.Message; }
        }
    }
}

// Stand-in for UnityEngine.WWW: a real HTTP GET started in the constructor (short timeout), yieldable in a
// coroutine until done. With no network it ends with an error and empty text.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        volatile bool done;

        public string url { get; private set; }
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone => done;
        public override bool keepWaiting => !done;

        public WWW(string url)
        {
            this.url = url;
            Debug.Log("WWW GET " + url);
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage r = await client.GetAsync(url);
                    string body = await r.Content.ReadAsStringAsync();
                    if (r.IsSuccessStatusCode) text = body;
                    else error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            });
        }
    }
}

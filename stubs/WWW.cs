// Stand-in for UnityEngine.WWW: a real HTTP GET started in the constructor (short timeout); a coroutine that yields
// it waits until it is done. With no network it ends with empty text.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        internal volatile bool isDone;

        public string text { get; private set; } = "";

        public WWW(string url)
        {
            Debug.Log("WWW GET " + url);
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage r = await client.GetAsync(url);
                    if (r.IsSuccessStatusCode) text = await r.Content.ReadAsStringAsync();
                }
                catch (Exception) { }
                isDone = true;
            });
        }
    }
}

// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity), working against a local social graph kept in
// <Application.persistentDataPath>/facebook.json:
//   {"user":{"id","name"}, "friends":[{"id","name","level"}],
//    "apprequests":[{"id","from":{"id","name"},"to","message","data","created_time"}]}
// With no file (or no user in it) nobody can sign in. FB.API answers the graph paths the game asks for and
// deletes requests; FB.AppRequest adds requests. Results arrive on the next frame, as the SDK's do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; }
        public string TokenString { get; }
        internal AccessToken(string userId) { UserId = userId; TokenString = "local-" + userId; }
    }

    class Result : IGraphResult, IAppRequestResult, ILoginResult
    {
        public string Error { get; }
        public string RawResult { get; }
        public bool Cancelled { get; }
        public AccessToken AccessToken { get; }
        public IDictionary<string, object> ResultDictionary => Plain(JsonNode.Parse(RawResult)) as IDictionary<string, object>;

        internal Result(JsonNode raw, string error = null, bool cancelled = false, AccessToken token = null)
        {
            RawResult = raw.ToJsonString(FB.Json); Error = error; Cancelled = cancelled; AccessToken = token;
        }

        static object Plain(JsonNode n)
        {
            switch (n)
            {
                case JsonObject o: return o.ToDictionary(p => p.Key, p => Plain(p.Value));
                case JsonArray a: return a.Select(Plain).ToList();
                case JsonValue v:
                    if (v.TryGetValue(out string s)) return s;
                    if (v.TryGetValue(out bool b)) return b;
                    if (v.TryGetValue(out long l)) return l;
                    return v.GetValue<double>();
                default: return null;
            }
        }
    }

    public static class FB
    {
        static readonly List<Action> pending = new List<Action>();
        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static string GraphFile => Path.Combine(Application.persistentDataPath, "facebook.json");

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            Driver.Tick += () => { var now = pending.ToArray(); pending.Clear(); foreach (Action a in now) try { a(); } catch (Exception e) { Debug.LogException(e); } };
            Driver.OnReset += () => { pending.Clear(); IsInitialized = IsLoggedIn = false; AccessToken.CurrentAccessToken = null; };
        }

        static void Later<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null) pending.Add(() => callback(result));
        }

        static JsonObject Load() => System.IO.File.Exists(GraphFile) ? JsonNode.Parse(System.IO.File.ReadAllText(GraphFile)) as JsonObject : null;
        static void Save(JsonObject g) => System.IO.File.WriteAllText(GraphFile, g.ToJsonString(new JsonSerializerOptions(Json) { WriteIndented = true }));
        static JsonObject User(JsonObject g) => g?["user"] as JsonObject;
        static JsonArray List(JsonObject g, string key) => g[key] as JsonArray ?? (JsonArray)(g[key] = new JsonArray());
        static Result Fail(string message) => new Result(new JsonObject { ["error"] = new JsonObject { ["message"] = message } }, message);

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) pending.Add(() => onInitComplete());
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            JsonObject user = User(Load());
            if (user == null) { Later<ILoginResult>(callback, Fail("No Facebook account is signed in on this device")); return; }
            IsLoggedIn = true;
            AccessToken.CurrentAccessToken = new AccessToken((string)user["id"]);
            var raw = new JsonObject { ["user_id"] = (string)user["id"], ["access_token"] = AccessToken.CurrentAccessToken.TokenString };
            Later<ILoginResult>(callback, new Result(raw, token: AccessToken.CurrentAccessToken));
        }

        public static void LogOut() { IsLoggedIn = false; AccessToken.CurrentAccessToken = null; }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            JsonObject g = Load(), me = User(g);
            if (!IsLoggedIn || me == null) { Later<IGraphResult>(callback, Fail("An active access token must be used")); return; }
            string[] path = query.Split('?')[0].Trim('/').Split('/');
            string id = path[0] == "me" ? (string)me["id"] : path[0];
            JsonArray friends = List(g, "friends"), requests = List(g, "apprequests");
            JsonNode person = id == (string)me["id"] ? me : friends.FirstOrDefault(f => (string)f["id"] == id);
            JsonNode request = requests.FirstOrDefault(r => (string)r["id"] == id);
            string what = path.Length > 1 ? path[1] : "";
            JsonNode answer = null;
            if (method == HttpMethod.DELETE && path.Length == 1 && request != null)
            {
                requests.Remove(request);
                Save(g);
                answer = new JsonObject { ["success"] = true };
            }
            else if (method == HttpMethod.DELETE)
            {
                Later<IGraphResult>(callback, new Result(new JsonObject { ["success"] = false }, "(#100) Unsupported delete request"));
                return;
            }
            else if (method == HttpMethod.GET && path.Length == 1)
                answer = (person ?? request)?.DeepClone();
            else if (method == HttpMethod.GET && person != null && what == "friends" && id == (string)me["id"])
                answer = new JsonObject { ["data"] = friends.DeepClone(), ["summary"] = new JsonObject { ["total_count"] = friends.Count } };
            else if (method == HttpMethod.GET && person != null && what == "apprequests" && id == (string)me["id"])
                answer = new JsonObject { ["data"] = new JsonArray(requests.Where(r => (string)r["to"] == id).Select(r => r.DeepClone()).ToArray()) };
            else if (method == HttpMethod.GET && person != null && what == "picture")
                answer = new JsonObject { ["data"] = new JsonObject { ["url"] = "", ["is_silhouette"] = true } };
            Later<IGraphResult>(callback, answer != null ? new Result(answer) : Fail("(#100) Unsupported " + method + " request: " + query));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            JsonObject g = Load(), me = User(g);
            if (!IsLoggedIn || me == null) { Later<IAppRequestResult>(callback, Fail("An active access token must be used")); return; }
            List<string> ids = to?.ToList() ?? new List<string>();
            if (ids.Count == 0) { Later<IAppRequestResult>(callback, new Result(new JsonObject { ["cancelled"] = true }, cancelled: true)); return; }
            JsonArray requests = List(g, "apprequests");
            long number = requests.Select(r => long.TryParse(((string)r["id"]).Split('_')[0], out long n) ? n : 0).DefaultIfEmpty(0).Max();
            string request = Math.Max(number + 1, 400000000000001L).ToString();
            foreach (string friend in ids)
                requests.Add(new JsonObject
                {
                    ["id"] = request + "_" + friend, ["from"] = new JsonObject { ["id"] = (string)me["id"], ["name"] = (string)me["name"] },
                    ["to"] = friend, ["message"] = message, ["data"] = data, ["created_time"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss+0000"),
                });
            Save(g);
            var raw = new JsonObject { ["request"] = request, ["to"] = new JsonArray(ids.Select(i => (JsonNode)i).ToArray()) };
            Later<IAppRequestResult>(callback, new Result(raw));
        }
    }
}

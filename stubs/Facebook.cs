// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity), working against a local social graph kept in
// <Application.persistentDataPath>/facebook.json:
//   {"user":{"id","name"}, "friends":[{"id","name","level"}],
//    "apprequests":[{"id","from":{"id","name"},"to","message","data","created_time"}]}
// With no file (or no user in it) nobody can sign in. FB.API answers the graph paths the game asks for and
// deletes requests; FB.AppRequest adds requests, stamped with created_time as the Graph API gives it ("2024-01-01T00:00:00+0000").
// Results arrive on the next frame, as the SDK's do.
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
    public enum HttpMethod { GET, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }

    public class AccessToken
    {
        public string UserId { get; }
        internal AccessToken(string userId) { UserId = userId; }
    }

    class Result : IGraphResult, IAppRequestResult, ILoginResult
    {
        public string Error { get; }
        public string RawResult { get; }
        public AccessToken AccessToken { get; }

        internal Result(JsonNode raw, string error = null, AccessToken token = null)
        {
            RawResult = raw.ToJsonString(FB.Json); Error = error; AccessToken = token;
        }
    }

    public static class FB
    {
        static readonly List<Action> pending = new List<Action>();
        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static string GraphFile => Path.Combine(Application.persistentDataPath, "facebook.json");

        public static bool IsLoggedIn { get; private set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            Driver.Tick += () => { var now = pending.ToArray(); pending.Clear(); foreach (Action a in now) try { a(); } catch (Exception e) { Debug.LogException(e); } };
            Driver.OnReset += () => { pending.Clear(); IsLoggedIn = false; };
        }

        static void Later<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null) pending.Add(() => callback(result));
        }

        static JsonObject Load() => File.Exists(GraphFile) ? JsonNode.Parse(File.ReadAllText(GraphFile)) as JsonObject : null;
        static void Save(JsonObject g) => File.WriteAllText(GraphFile, g.ToJsonString(new JsonSerializerOptions(Json) { WriteIndented = true }));
        static JsonObject User(JsonObject g) => g?["user"] as JsonObject;
        static JsonArray List(JsonObject g, string key) => g[key] as JsonArray ?? (JsonArray)(g[key] = new JsonArray());
        static Result Fail(string message) => new Result(new JsonObject { ["error"] = new JsonObject { ["message"] = message } }, message);

        /// <summary>
        /// Does nothing in this stub; in the SDK, FB.Init sets the SDK up asynchronously and must
        /// come before the other FB calls.
        /// </summary>
        public static void Init() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // The permissions are ignored and no login dialog is shown in this stub, unlike the
            // SDK, which asks the user to grant them.
            JsonObject user = User(Load());
            if (user == null) { Later<ILoginResult>(callback, Fail("No Facebook account is signed in on this device")); return; }
            IsLoggedIn = true;
            string id = (string)user["id"];
            Later<ILoginResult>(callback, new Result(new JsonObject { ["user_id"] = id }, token: new AccessToken(id)));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            JsonObject g = Load(), me = User(g);
            if (!IsLoggedIn || me == null) { Later<IGraphResult>(callback, Fail("An active access token must be used")); return; }
            string[] path = query.Trim('/').Split('/');
            string id = path[0] == "me" ? (string)me["id"] : path[0];
            JsonArray friends = List(g, "friends"), requests = List(g, "apprequests");
            string what = path.Length > 1 ? path[1] : "";
            JsonNode answer = null;
            if (method == HttpMethod.DELETE)
            {
                JsonNode request = path.Length == 1 ? requests.FirstOrDefault(r => (string)r["id"] == id) : null;
                if (request != null)
                {
                    requests.Remove(request);
                    Save(g);
                    answer = new JsonObject { ["success"] = true };
                }
            }
            else if (id == (string)me["id"] && what == "friends")
                answer = new JsonObject { ["data"] = friends.DeepClone(), ["summary"] = new JsonObject { ["total_count"] = friends.Count } };
            else if (id == (string)me["id"] && what == "apprequests")
                answer = new JsonObject { ["data"] = new JsonArray(requests.Where(r => (string)r["to"] == id).Select(r => r.DeepClone()).ToArray()) };
            else if (what == "picture" && (id == (string)me["id"] || friends.Any(f => (string)f["id"] == id)))
                answer = new JsonObject { ["data"] = new JsonObject { ["url"] = "", ["is_silhouette"] = true } };
            Later<IGraphResult>(callback, answer != null ? new Result(answer) : Fail("(#100) Unsupported " + method + " request: " + query));
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            JsonObject g = Load(), me = User(g);
            if (!IsLoggedIn || me == null) { Later<IAppRequestResult>(callback, Fail("An active access token must be used")); return; }
            List<string> ids = to?.ToList() ?? new List<string>();
            // With no recipients this stub reports a cancel, unlike the SDK, which then lets the
            // user pick friends in a dialog. filters, excludeIds, maxRecipients and title are
            // ignored here.
            if (ids.Count == 0) { Later<IAppRequestResult>(callback, new Result(new JsonObject { ["cancelled"] = true })); return; }
            JsonArray requests = List(g, "apprequests");
            string request = (requests.Select(r => long.TryParse(((string)r["id"]).Split('_')[0], out long n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString();
            foreach (string friend in ids)
                requests.Add(new JsonObject
                {
                    ["id"] = request + "_" + friend, ["from"] = new JsonObject { ["id"] = (string)me["id"], ["name"] = (string)me["name"] },
                    ["to"] = friend, ["message"] = message, ["data"] = data,
                    ["created_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", System.Globalization.CultureInfo.InvariantCulture),
                });
            Save(g);
            var raw = new JsonObject { ["request"] = request, ["to"] = new JsonArray(ids.Select(i => (JsonNode)i).ToArray()) };
            Later<IAppRequestResult>(callback, new Result(raw));
        }
    }
}

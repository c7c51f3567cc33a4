// Stand-in for UnityEngine.AndroidJavaClass / AndroidJavaObject and the game's Java side behind
// "com.unity3d.player.UnityPlayer".currentActivity, the only Java object the scripts reach. Ads play at once and
// report back on the next frame through a UnitySendMessage-like call to the boot object; hasChinaAwardAd answers that an
// ad is ready unless a test sets AndroidBridge.AdAnswer; billing answers unpaid unless a test sets AndroidBridge.PayAnswer;
// CheckCdKey (the key server) always refuses.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }

        /// UnityPlayer.currentActivity.
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();

        public void Call(string methodName, params object[] args) => AndroidBridge.Call(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)(object)AndroidBridge.Call(methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    /// The Java activity's answers (stand-in only).
    public static class AndroidBridge
    {
        /// Receives the activity's UnitySendMessage callbacks: the boot object, which holds PayManager.
        const string CallbackObject = "InitGame";
        /// What billing answers: false (unpaid) unless a test sets it; cleared on Driver.OnReset.
        public static bool PayAnswer;
        /// What hasChinaAwardAd answers: "15" (an ad is ready) unless a test sets it; reset on Driver.OnReset.
        public static string AdAnswer = "15";

        static readonly List<(string method, string arg)> pending = new List<(string, string)>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            Driver.Tick += Deliver;
            Driver.OnReset += () => { pending.Clear(); PayAnswer = false; AdAnswer = "15"; };
        }

        internal static string Call(string method, object[] args)
        {
            string arg = args.Length > 0 ? args[0] + "" : "";
            Debug.Log("AndroidJava: currentActivity." + method + "(" + arg + ")");
            switch (method)
            {
                case "hasVideo": pending.Add(("HasVideoCallBack", "true")); break;
                case "showVideo": pending.Add(("VideoCallBack", arg)); break;
                case "Pay":
                case "PayChina": pending.Add((PayAnswer ? "PayCallBack" : "PayFailCallBack", arg)); break;
                case "CheckCdKey": Debug.Log("AndroidJava: CheckCdKey refused"); break;
                case "hasChinaAwardAd": return AdAnswer;
            }
            return null;
        }

        static void Deliver()
        {
            if (pending.Count == 0) return;
            var now = pending.ToArray();
            pending.Clear();
            GameObject go = GameObject.Find(CallbackObject);
            foreach (var (method, arg) in now)
                if (go) go.SendMessage(method, arg);
                else Debug.LogError("UnitySendMessage: object " + CallbackObject + " not found");
        }
    }
}

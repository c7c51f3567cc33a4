// Stand-in for UnityEngine.AndroidJavaClass / AndroidJavaObject and the game's Java side behind
// "com.unity3d.player.UnityPlayer".currentActivity. Ads play at once and report back on the next frame through a
// UnitySendMessage-like call to the object named AndroidBridge.CallbackObject; billing answers unpaid unless a
// test sets AndroidBridge.PayAnswer; CheckCdKey (the key server) always refuses. Unknown calls are logged.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("currentActivity");
            Debug.Log("AndroidJava: unknown static " + className + "." + fieldName);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            if (className == "currentActivity") AndroidBridge.Call(methodName, args);
            else Debug.Log("AndroidJava: unknown call " + className + "." + methodName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// The Java activity's answers (stand-in only).
    public static class AndroidBridge
    {
        /// Object that receives the activity's UnitySendMessage callbacks: the boot object, which holds PayManager.
        public const string CallbackObject = "InitGame";
        /// What billing answers: false (unpaid) unless a test sets it; cleared on Driver.OnReset.
        public static bool PayAnswer;

        static readonly List<(string method, string arg)> pending = new List<(string, string)>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            Driver.Tick += Deliver;
            Driver.OnReset += () => { pending.Clear(); PayAnswer = false; };
        }

        internal static void Call(string method, object[] args)
        {
            string arg = args != null && args.Length > 0 ? args[0] + "" : "";
            Debug.Log("AndroidJava: currentActivity." + method + "(" + arg + ")");
            switch (method)
            {
                case "hasVideo": pending.Add(("HasVideoCallBack", "true")); break;
                case "showVideo": pending.Add(("VideoCallBack", arg)); break;
                case "showInterstitial": break;
                case "Pay":
                case "PayChina": pending.Add((PayAnswer ? "PayCallBack" : "PayFailCallBack", arg)); break;
                case "CheckCdKey": Debug.Log("AndroidJava: CheckCdKey refused"); break;
                default: Debug.Log("AndroidJava: unknown method " + method); break;
            }
        }

        static void Deliver()
        {
            if (pending.Count == 0) return;
            var now = pending.ToArray();
            pending.Clear();
            foreach (var (method, arg) in now) UnitySendMessage(CallbackObject, method, arg);
        }

        static void UnitySendMessage(string objectName, string method, string arg)
        {
            GameObject go = GameObject.Find(objectName);
            if (go) go.SendMessage(method, arg);
            else Debug.Log("AndroidJava: UnitySendMessage to missing object " + objectName + "." + method);
        }
    }
}

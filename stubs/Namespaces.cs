// Stand-in for UnityEngine.SceneManagement (LoadScene destroys every root not kept by DontDestroyOnLoad) and the namespaces the scripts only import.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// Destroys at once every root object not kept by DontDestroyOnLoad (no scene assets here).
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in Driver.Roots().Where(g => !g.keep)) Driver.DestroyNow(root);
        }
    }
}

namespace UnityEngine.EventSystems { static class NamespaceMarker { } }

namespace UnityStandardAssets.CrossPlatformInput { static class NamespaceMarker { } }

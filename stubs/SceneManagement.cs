// Stand-in for the Unity engine: scene loading.
using System;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string scene;
        public float progress;
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;
        static AsyncOperation loading;

        /// <summary>
        /// Raised once the old scene's objects are gone; whoever lays out scenes lays out the new one.
        /// </summary>
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            loading = null;
            foreach (GameObject g in GameObject.all.ToArray())
            {
                g.Remove();
            }
            Scene old = active;
            active = new Scene { name = sceneName };
            activeSceneChanged?.Invoke(old, active);
        }

        /// <summary>
        /// Progress rises to 0.9 within a second and holds there until activation is allowed.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            loading = new AsyncOperation { scene = sceneName };
            return loading;
        }

        internal static void Tick()
        {
            if (loading == null)
            {
                return;
            }
            if (loading.progress < 0.9f)
            {
                loading.progress = Math.Min(0.9f, loading.progress + 0.9f * Time.deltaTime);
            }
            else if (loading.allowSceneActivation)
            {
                loading.progress = 1f;
                LoadScene(loading.scene);
            }
        }
    }
}

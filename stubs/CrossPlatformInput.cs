// Stand-in for Unity's Standard Assets: input axes and buttons, set by whoever plays the engine's part.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out float value) ? value : 0f;
        }

        /// <summary>
        /// True during the one frame after the button was pressed.
        /// </summary>
        public static bool GetButtonDown(string name)
        {
            return pressed.Contains(name);
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetButtonDown(string name)
        {
            pressed.Add(name);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }
    }
}

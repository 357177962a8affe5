// Stand-in for the standard assets' cross-platform input manager: named virtual axes and buttons.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static Dictionary<string, int> downs = new Dictionary<string, int>();
        static Dictionary<string, int> ups = new Dictionary<string, int>();
        static HashSet<string> held = new HashSet<string>();

        public class VirtualAxis
        {
            public string name { get; private set; }
            public VirtualAxis(string name) { this.name = name; }
            public void Update(float value) { axes[name] = value; }
            public void Remove() { axes.Remove(name); }
        }

        /// <summary>
        /// Registering a name that is already registered just resets its value to 0 here; the
        /// package instead logs an error and keeps the first axis.
        /// </summary>
        public static void RegisterVirtualAxis(VirtualAxis axis) { axes[axis.name] = 0; }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float value) ? value : 0; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetAxisZero(string name) { axes[name] = 0; }

        // Host: a button pressed or released now counts as down or up until the end of the next frame.
        public static void SetButtonDown(string name) { downs[name] = Time.frameCount; held.Add(name); }
        public static void SetButtonUp(string name) { ups[name] = Time.frameCount; held.Remove(name); }

        public static bool GetButtonDown(string name) { return downs.TryGetValue(name, out int frame) && frame == Time.frameCount; }
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonUp(string name) { return ups.TryGetValue(name, out int frame) && frame == Time.frameCount; }
    }
}

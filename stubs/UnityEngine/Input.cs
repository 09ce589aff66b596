// Stand-in for Unity's Input, fed by the host each frame: the fingers down (the first one is mouse
// button 0) and the keys pressed.
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Escape, Alpha0 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static Vector2[] fingers = new Vector2[0];
        static Vector2[] before = new Vector2[0];
        static KeyCode[] keys = new KeyCode[0];

        public static Vector3 mousePosition;

        internal static void Feed(Vector2[] now, KeyCode[] pressed)
        {
            before = fingers;
            fingers = now;
            keys = pressed;
            if (now.Length > 0) mousePosition = now[0];
        }

        public static int touchCount => fingers.Length;

        public static Touch GetTouch(int index) => new Touch { position = fingers[index] };

        /// <summary>
        /// Only button 0 is tracked; any other button gives false here, while Unity reports the
        /// right and middle mouse buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && fingers.Length > 0 && before.Length == 0;

        public static bool GetMouseButton(int button) => button == 0 && fingers.Length > 0;

        public static bool GetMouseButtonUp(int button) => button == 0 && fingers.Length == 0 && before.Length > 0;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }
}

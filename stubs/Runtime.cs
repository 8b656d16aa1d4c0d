// Stand-in for UnityEngine's Time, Input, KeyCode, Debug, Application and the attributes the
// scripts use only as markers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        // The host's part: the keys held in the frame about to run.
        internal static void Hold(IEnumerable<KeyCode> keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        static KeyCode Code(string name) => name.ToLowerInvariant() switch
        {
            "up" => KeyCode.UpArrow, "down" => KeyCode.DownArrow, "left" => KeyCode.LeftArrow, "right" => KeyCode.RightArrow,
            var n => Enum.Parse<KeyCode>(n.Replace(" ", ""), true),
        };

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKey(string name) => GetKey(Code(name));
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Code(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>
        /// Reads only the arrow and WASD keys and treats any name other than "Vertical" as
        /// horizontal, where Unity reads the axes set up in its Input Manager and throws on an
        /// unknown name.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            bool vertical = axisName == "Vertical";
            float plus = GetKey(vertical ? KeyCode.UpArrow : KeyCode.RightArrow) || GetKey(vertical ? KeyCode.W : KeyCode.D) ? 1 : 0;
            float minus = GetKey(vertical ? KeyCode.DownArrow : KeyCode.LeftArrow) || GetKey(vertical ? KeyCode.S : KeyCode.A) ? 1 : 0;
            return plus - minus;
        }
    }

    public static class Debug
    {
        internal static readonly List<string> lines = new List<string>();
        static void Write(string line)
        {
            lines.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception exception) => Write("Exception: " + exception);
    }

    public static class Application
    {
        internal static bool quitRequested;
        /// <summary>
        /// Gives the folder the program runs from, with no trailing separator, where Unity gives
        /// the project's Assets folder in the editor.
        /// </summary>
        public static string dataPath => Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
        /// <summary>
        /// Only sets quitRequested, where Unity's player shuts the application down.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

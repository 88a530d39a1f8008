// Stand-in for the Unity engine: vectors, time, input, logging, JSON and the other small services
// that the game's scripts call.
using System;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, distance = MathF.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta) { return target; }
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>A fixed frame time of 1/60 s, so a run repeats.</summary>
        public static float deltaTime => 1f / 60 * timeScale;
    }

    public enum KeyCode { Space }

    public static class Input
    {
        internal static int mouseButtonUp = -1;
        internal static bool spaceUp;

        public static bool GetMouseButtonUp(int button) => button == mouseButtonUp;
        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Space && spaceUp;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>Named by InitialOwner.cs; nothing calls it.</summary>
    public static class Random { }

    /// <summary>MoonSharp looks for Lua scripts among the assets when it finds Unity; there are none.</summary>
    public static class Resources
    {
        public static Object[] LoadAll(string path, Type systemTypeInstance) => new Object[0];
    }

    public class TextAsset : Object
    {
        public string text => "";
    }

    public class AudioSource : Component
    {
        public float volume = 1;
    }

    /// <summary>What SendWebRequest returns; the stand-in's request is done by then.</summary>
    public class AsyncOperation { }
}

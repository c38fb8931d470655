// Stand-in for the rest of UnityEngine that the scripts use: Debug, PlayerPrefs (in memory),
// Application, Input, Cursor, Camera, LayerMask, Physics2D, 2D colliders and sprites, and the
// attributes. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { prefs[key] = value; }
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public static class Input
    {
        /// <summary>Set by the host, which stands in for the mouse.</summary>
        public static Vector3 mousePosition { get; set; }
        /// <summary>The button pressed this frame, set by the host; the loop clears it after Update.</summary>
        public static string buttonDown;
        public static bool GetButtonDown(string buttonName) => buttonDown == buttonName;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    /// <summary>An orthographic camera over a 1920x1080 screen, 100 pixels to a unit.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.position + new Vector3((position.x - 960) / 100, (position.y - 540) / 100, position.z);
    }

    public static class LayerMask
    {
        // Unity's built-in layers, then the project's own (its TagManager).
        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Target", "Decoy", "Background" };
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public static class Physics2D
    {
        /// <summary>The last-built collider in the mask whose box holds the point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) =>
            Object.FindObjectsOfType<BoxCollider2D>().LastOrDefault(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0
                && Math.Abs(point.x - c.transform.position.x) <= c.size.x / 2 && Math.Abs(point.y - c.transform.position.y) <= c.size.y / 2);
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        /// <summary>A blank sprite, for the host: the art is not here.</summary>
        public static Sprite Blank(string name, float width = 100, float height = 100) => new Sprite { name = name, rect = new Rect(0, 0, width, height) };
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAs : Attribute { public FormerlySerializedAs(string oldName) { } }
}

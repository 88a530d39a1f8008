// Stand-in for the Unity engine: its objects, components and messages, and the frame loop that
// the host (example/) drives. Not Unity; just enough of it for the game's scripts to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum FindObjectsSortMode { None }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only a GameObject is removed, at once and with its children; a component passed in
        /// stays, unlike Unity, which destroys either kind at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) { Engine.Remove(gameObject); }
        }

        public static T FindFirstObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

        public static T[] FindObjectsByType<T>(FindObjectsSortMode mode) where T : Object =>
            Engine.Live().OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable is sent and the object's coroutines keep running, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string other) => tag == other;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            // Awake is sent even when the object is inactive, unlike Unity, which waits until the
            // object first becomes active.
            if (!Engine.building) { component.Send("Awake"); }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object's and its children's components, active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            if (!activeSelf) { return new T[0]; }
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        /// <summary>
        /// Matches the whole name only, unlike Unity, which also follows a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        /// <summary>Calls the message by name, as Unity does; an exception is printed and the frame goes on.</summary>
        internal void Send(string message)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try { method?.Invoke(this, null); }
            catch (TargetInvocationException e) { Engine.Print(e.InnerException); }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        /// <summary>
        /// A plain field: moving a parent leaves its children where they are, unlike Unity, where
        /// position is in world space and children follow.
        /// </summary>
        public Vector3 position;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = (this, new Stack<IEnumerator>(new[] { routine }));
            if (Engine.Step(coroutine.Item2)) { Engine.coroutines.Add(coroutine); }
        }
    }

    /// <summary>The host's side of the stand-in: the scene registry and the frame loop.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The object under the pointer, or null.</summary>
        public static GameObject pointer;
        internal static readonly List<(MonoBehaviour owner, Stack<IEnumerator> stack)> coroutines = new List<(MonoBehaviour, Stack<IEnumerator>)>();
        internal static bool building;
        internal static string sceneToLoad;
        private static GameObject hovered;

        /// <summary>The scene's objects go, the scene registered under the name is built, then woken.</summary>
        public static void Load(string scene)
        {
            objects.Clear();
            coroutines.Clear();
            pointer = hovered = null;
            building = true;
            try { scenes[scene](); }
            finally { building = false; }
            foreach (var component in Live()) { component.Send("Awake"); }
        }

        /// <summary>One frame with the given input: mouseButtonUp 0 or 1 for a released button, -1 for none.</summary>
        public static void Frame(int mouseButtonUp = -1, bool spaceUp = false)
        {
            Input.mouseButtonUp = mouseButtonUp;
            Input.spaceUp = spaceUp;
            foreach (var component in Live().Where(c => !c.started))
            {
                component.started = true;
                component.Send("Start");
            }
            if (hovered != null && hovered != pointer) { SendTo(hovered, "OnMouseExit"); }
            hovered = pointer;
            if (pointer != null && pointer.activeInHierarchy) { SendTo(pointer, "OnMouseOver"); }
            foreach (var component in Live()) { component.Send("Update"); }
            foreach (var coroutine in coroutines.ToList())
            {
                if (!objects.Contains(coroutine.owner.gameObject) || !Step(coroutine.stack)) { coroutines.Remove(coroutine); }
            }
            Input.mouseButtonUp = -1;
            Input.spaceUp = false;
            if (sceneToLoad != null)
            {
                var scene = sceneToLoad;
                sceneToLoad = null;
                Load(scene);
            }
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                try
                {
                    if (!stack.Peek().MoveNext()) { stack.Pop(); continue; }
                }
                catch (Exception e)
                {
                    Print(e);
                    return false;
                }
                if (stack.Peek().Current is IEnumerator nested) { stack.Push(nested); continue; }
                return true;
            }
            return false;
        }

        internal static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            gameObject.transform.children.ForEach(child => Remove(child.gameObject));
        }

        internal static void Print(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);

        private static void SendTo(GameObject gameObject, string message) => gameObject.components.ToList().ForEach(c => c.Send(message));

        /// <summary>The components of the active objects, as they are now.</summary>
        internal static List<Component> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

// Stand-in for the Unity engine, which cannot be had here: the object model, the messages Unity
// sends to scripts, coroutines and a simulated frame loop that the player in player/ drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        /// <summary>
        /// Unity makes a destroyed object compare equal to null, but this stub overloads no ==, so
        /// a destroyed object stays non-null and only this flag marks it.
        /// </summary>
        internal bool destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }

        /// <summary>
        /// Clones the tree; references into it are pointed at the clones and UnityEvents start empty.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(original, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                foreach (FieldInfo f in Fields(c.GetType()))
                    f.SetValue(c, Remap(f.GetValue(c), map));
            clone.name = original.name + "(Clone)";
            clone.transform.rotation = rotation;
            clone.transform.SetParent(parent);
            clone.transform.position = position;
            PlayerLoop.Awaken(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            var go = new GameObject(original.name, original.activeSelf, false);
            map[original] = go;
            foreach (Component c in original.components)
            {
                Component copy = c.Clone();
                map[c] = copy;
                go.Add(copy);
            }
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object && map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Events.UnityEvent)
                return new Events.UnityEvent();
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            PlayerLoop.doomed.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active;

        public GameObject(string name) : this(name, true, true)
        {
        }

        internal GameObject(string name, bool active, bool withTransform)
        {
            this.name = name;
            this.active = active;
            PlayerLoop.roots.Add(this);
            if (withTransform)
                Add(new RectTransform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only Awake is sent here; Unity also sends OnEnable or OnDisable to the scripts whose
        /// activity changes.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            PlayerLoop.Awaken(this);
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Add(new T());
            // Unity's serializer never leaves a UnityEvent of a component null.
            foreach (FieldInfo f in Fields(typeof(T)))
                if (f.FieldType == typeof(Events.UnityEvent) && f.GetValue(c) == null)
                    f.SetValue(c, new Events.UnityEvent());
            PlayerLoop.Awaken(this);
            return c;
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            PlayerLoop.components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>>();

        /// <summary>
        /// Runs the routine at once up to its first yield; the frame loop resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // The routine starts even on an inactive object, which Unity refuses, and nothing is
            // returned where Unity returns a Coroutine.
            routines.Add(new KeyValuePair<IEnumerator, float>(routine, 0));
            PlayerLoop.Step(this, routines.Count - 1);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            routines.RemoveAll(r => r.Key == routine);
        }

        internal override Component Clone()
        {
            var c = (MonoBehaviour)base.Clone();
            c.awoken = c.started = false;
            c.routines = new List<KeyValuePair<IEnumerator, float>>();
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The host's frame loop: Start before a script's first Update, then Update, coroutines and
    /// layout each frame; destroys and a scene load happen at the end of the frame.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool building;
        internal static string sceneToLoad;
        /// <summary>
        /// What scripts threw; Unity logs it and goes on.
        /// </summary>
        public static readonly List<Exception> errors = new List<Exception>();

        static List<T> Live<T>() where T : Component
        {
            return components.OfType<T>().ToList();
        }

        static bool Runs(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        public static void RunFrame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // Only Start and Update are sent each frame; unlike Unity, there is no FixedUpdate or
            // LateUpdate.
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && Runs(b))
                    Send(b, "Update");
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (!b.gameObject.activeInHierarchy)
                    b.routines.Clear();
                for (int i = b.routines.Count - 1; i >= 0; i--)
                    if (i < b.routines.Count && b.routines[i].Value <= Time.time)
                        Step(b, i);
            }
            foreach (UI.HorizontalLayoutGroup g in Live<UI.HorizontalLayoutGroup>())
                if (Runs(g))
                    g.Layout();
            // Destroyed objects get no OnDisable or OnDestroy here, unlike Unity.
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                if (o is GameObject go)
                    Remove(go);
                else if (o is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    components.Remove(c);
                }
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                SceneManagement.SceneManager.LoadScene(name);
            }
        }

        internal static void Remove(GameObject go)
        {
            if (go.destroyed)
                return;
            go.transform.SetParent(null, false);
            roots.Remove(go);
            foreach (GameObject g in Tree(go))
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    components.Remove(c);
                }
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject))
                    yield return g;
        }

        internal static void Step(MonoBehaviour b, int i)
        {
            IEnumerator routine = b.routines[i].Key;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                errors.Add(e);
                Console.Error.WriteLine(e);
                more = false;
            }
            int at = b.routines.FindIndex(r => r.Key == routine);
            if (at < 0)
                return;
            if (!more)
                b.routines.RemoveAt(at);
            else
                b.routines[at] = new KeyValuePair<IEnumerator, float>(routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2));
        }

        /// <summary>
        /// Awake, once, for each script that is active in the hierarchy; held back while a scene is
        /// being built, so that every reference is in place first.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            if (building || !go.activeInHierarchy)
                return;
            foreach (GameObject g in Tree(go))
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                    if (!b.awoken && g.activeInHierarchy)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
        }

        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            string key = b.GetType().FullName + "." + message;
            if (!messages.TryGetValue(key, out MethodInfo m))
                messages[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
            try
            {
                m?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (Runs(b))
                    Send(b, "OnApplicationPause", pause);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (Runs(b))
                    Send(b, "OnApplicationQuit");
        }
    }
}

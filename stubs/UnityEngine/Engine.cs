// Stand-in for the Unity engine: application paths and prefs, attributes, assets, animator, audio,
// camera and 2D raycasts, as far as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// The folder named by the PERSISTENT_DATA_PATH environment variable, else ./save.
        /// </summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "save").FullName; }
        }

        public static string lastURL { get; private set; }

        /// <summary>
        /// No browser here: the url is written to the console and kept.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastURL = url;
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Load()
        {
            return System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
        }

        public static string GetString(string key)
        {
            return Load().TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }

        public static void DeleteAll()
        {
            System.IO.File.Delete(File);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public class SerializeField : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    /// <summary>
    /// A blank placeholder: no art here, only the name.
    /// </summary>
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Keeps the last trigger or state; a clip given by the scene runs when its trigger is set.
    /// </summary>
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public Dictionary<string, Action<Animator>> clips = new Dictionary<string, Action<Animator>>();

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            if (clips.TryGetValue(name, out Action<Animator> clip))
                clip(this);
        }

        public void Play(string stateName)
        {
            SetTrigger(stateName);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return PlayerLoop.components.OfType<Camera>().FirstOrDefault(); } }

        /// <summary>
        /// One screen unit is one world unit.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + position;
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        public Vector2 offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest active box that the ray crosses, by the slab test.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (BoxCollider2D box in PlayerLoop.components.OfType<BoxCollider2D>())
            {
                if (!box.enabled || !box.gameObject.activeInHierarchy)
                    continue;
                Vector2 centre = box.transform.position + (Vector3)box.offset;
                float near = 0, far = float.MaxValue;
                bool crosses = Slab(origin.x, direction.x, centre.x, box.size.x, ref near, ref far) && Slab(origin.y, direction.y, centre.y, box.size.y, ref near, ref far);
                if (crosses && near < nearest)
                {
                    nearest = near;
                    hit.collider = box;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float centre, float size, ref float near, ref float far)
        {
            float low = centre - size / 2, high = centre + size / 2;
            if (direction == 0)
                return origin >= low && origin <= high;
            float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}

// Stand-in for Unity's UI, events, audio mixer and scene manager: the members the game's scripts
// call, holding their values for the player to print.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        float current;
        float max = 1;

        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = current; }
        }

        /// <summary>
        /// Kept within 0 and maxValue.
        /// </summary>
        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, 0, Math.Max(0, max)); }
        }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    /// <summary>
    /// Lays its active children out left to right by their width each frame.
    /// </summary>
    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;

        internal void Layout()
        {
            float x = 0;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                float width = ((RectTransform)child).sizeDelta.x;
                child.localPosition = new Vector3(x + width / 2, child.localPosition.y, child.localPosition.z);
                x += width + spacing;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string parameter in exposedParameters)
                exposed[parameter] = 0;
        }

        /// <summary>
        /// False, and nothing set, for a parameter that the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
                return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects()
        {
            return PlayerLoop.roots.ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The host registers each scene by the code that builds it.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            PlayerLoop.scenes[name] = build;
        }

        /// <summary>
        /// Destroys the loaded objects and builds the scene; Awake follows once every object and
        /// reference is in place.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in PlayerLoop.roots.ToList())
                PlayerLoop.Remove(root);
            PlayerLoop.building = true;
            try
            {
                PlayerLoop.scenes[name]();
            }
            finally
            {
                PlayerLoop.building = false;
            }
            foreach (GameObject root in PlayerLoop.roots.ToList())
                PlayerLoop.Awaken(root);
        }

        /// <summary>
        /// At the end of the frame the loaded objects are destroyed and the scene is built again.
        /// </summary>
        public static void LoadSceneAsync(string name)
        {
            PlayerLoop.sceneToLoad = name;
        }

        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }
}

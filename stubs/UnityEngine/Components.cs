// Stand-in for the Unity engine: not Unity's code, only the assets, output devices, UI, saved
// settings, scenes, events and attributes that the game's scripts, the example and the tests call.
// Nothing is drawn or heard: the renderers keep their values and AudioSource keeps what it played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        private HashSet<string> keywords = new HashSet<string>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void EnableKeyword(string keyword)
        {
            keywords.Add(keyword);
        }

        public void SetColor(string property, Color color)
        {
            colors[property] = color;
        }

        /// <summary>A colour never set reads as transparent black.</summary>
        public Color GetColor(string property)
        {
            return colors.TryGetValue(property, out Color color) ? color : default(Color);
        }

        internal override void CopyTo(Object copy, Dictionary<object, object> map)
        {
            ((Material)copy).keywords = new HashSet<string>(keywords);
            ((Material)copy).colors = new Dictionary<string, Color>(colors);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public Material material;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }
    }

    /// <summary>Stands for the speaker: it keeps every clip played, in order, for the host to show.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            played.Add(clip);
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Overlaps(Collider2D other)
        {
            return false;
        }
    }

    /// <summary>A box of the given size around the transform's position, scaled by localScale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        private Vector2 HalfExtents()
        {
            return new Vector2(Math.Abs(size.x * transform.localScale.x) / 2, Math.Abs(size.y * transform.localScale.y) / 2);
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D box))
            {
                return false;
            }
            Vector2 a = HalfExtents();
            Vector2 b = box.HalfExtents();
            Vector3 distance = transform.position - box.transform.position;
            return Math.Abs(distance.x) < a.x + b.x && Math.Abs(distance.y) < a.y + b.y;
        }
    }

    public static class Resources
    {
        /// <summary>Answers what the host registered under that path with Engine.AddAsset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Engine.resources.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    /// <summary>Saved settings: Save writes them to FilePath, which the next run reads back.</summary>
    public static class PlayerPrefs
    {
        private static string filePath = "PlayerPrefs.txt";
        private static Dictionary<string, object> values;

        /// <summary>The host's side: where the settings are saved; setting it reads that file anew.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    foreach (string[] line in File.Exists(filePath) ? File.ReadAllLines(filePath).Select(l => l.Split('\t')) : new string[0][])
                    {
                        values[line[0]] = line[1] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture)
                                                           : (object)float.Parse(line[2], CultureInfo.InvariantCulture);
                    }
                }
                return values;
            }
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(filePath, Values.Select(pair => string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}",
                pair.Key, pair.Value is int ? "int" : "float", pair.Value)));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }

    /// <summary>A click, which the host makes, invokes onClick.</summary>
    public class Button : Behaviour
    {
        public UnityEngine.Events.UnityEvent onClick;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>Destroys the current scene's objects; that build index becomes the active scene.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject go in Engine.objects.Where(go => go.transform.parent == null).ToList())
            {
                Object.Destroy(go);
            }
            active.buildIndex = sceneBuildIndex;
        }
    }
}

// Stand-in for the Unity engine: not Unity's code, only the objects, components and messages that the
// game's scripts, the example and the tests call. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        private static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object x, Object y)
        {
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            {
                return !Alive(x) && !Alive(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, position, rotation);
        }

        /// <summary>Takes effect at the end of the frame, or after that many seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        internal virtual void CopyTo(Object copy, Dictionary<object, object> map)
        {
            Serializer.CopyFields(this, copy, map);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool loaded;
        private bool active = true;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.Built(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>The first activation calls Awake, and every activation OnEnable.</summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            // Turning an object off calls nothing here, unlike Unity, which calls OnDisable on its
            // active behaviours.
            if (value && loaded)
            {
                Engine.Wake(this, true);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            Serializer.Fill(component);
            if (loaded && component is MonoBehaviour behaviour)
            {
                Engine.Wake(behaviour);
            }
            return component;
        }

        /// <summary>Active scene objects only.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found)
        {
            if (t.gameObject.activeInHierarchy)
            {
                found.AddRange(t.gameObject.components.OfType<T>());
                foreach (Transform child in t.children)
                {
                    Collect(child, found);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it calls nothing, unlike Unity's enabled property, which
        /// runs OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>Runs to the first yield at once; `yield return null` waits one frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing here, unlike Unity, whose StartCoroutine gives back a Coroutine.
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }
    }

    /// <summary>Plain stand-in: positions are world positions, and a parent only groups its children.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // No Awake or OnEnable runs on the new instance here, unlike Unity, which calls them.
            T instance = Activator.CreateInstance<T>();
            Serializer.Fill(instance);
            return instance;
        }
    }
}

// Stand-in for the Unity engine: objects, game objects, components and the copying of prefabs.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int count;
        internal int id = ++count;

        public string name { get; set; }

        /// <summary>
        /// A field by field copy that counts as a new object.
        /// </summary>
        protected Object Clone()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++count;
            return copy;
        }

        /// <summary>
        /// Copies a game object with its children and components under parent, placed at the world
        /// position and rotation given. Fields that point inside the original point at the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = ((GameObject)original).Copy(parent, copies);
            foreach (Object item in copies.Values)
            {
                for (System.Type type = item.GetType(); item is MonoBehaviour && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(item) is Object target && copies.TryGetValue(target, out Object moved))
                        {
                            field.SetValue(item, moved);
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A new object at the root of the scene; a RectTransform among the types replaces its Transform.
        /// </summary>
        public GameObject(string name, params System.Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(System.Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            Engine.Roots.Add(this);
            foreach (System.Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    Attach((Component)System.Activator.CreateInstance(type));
                }
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        public T GetComponent<T>()
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The components of this object and its children, leaving out inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeSelf)
            {
                found.AddRange(GetComponents<T>());
                for (int i = 0; i < transform.childCount; i++)
                {
                    found.AddRange(transform.GetChild(i).gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The active object at a path of names from the root, such as /Scene/Player.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] names = name.TrimStart('/').Split('/');
            GameObject found = Engine.Roots.Find(root => root.name == names[0]);
            for (int i = 1; i < names.Length && found != null; i++)
            {
                found = found.transform.Find(names[i])?.gameObject;
            }
            return found != null && found.activeInHierarchy ? found : null;
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // As the engine's serializer leaves them, public lists start empty rather than null.
            foreach (FieldInfo field in component.GetType().GetFields())
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                {
                    field.SetValue(component, System.Activator.CreateInstance(field.FieldType));
                }
            }
            return component;
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component component in components)
            {
                if (component != transform)
                {
                    copies[component] = copy.Attach(component.Copy());
                }
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Copy(copy.transform, copies);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal virtual Component Copy() => (Component)Clone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield now, and on from there in the loop.
        /// </summary>
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.Coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            Engine.Coroutines.RemoveAll(coroutine => coroutine.owner == this);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal int resumeFrame;

        /// <summary>
        /// Runs to the next yield and notes the frame to go on at: the next one, or after the seconds of a WaitForSeconds.
        /// </summary>
        internal void Advance()
        {
            if (!routine.MoveNext())
            {
                Engine.Coroutines.Remove(this);
                return;
            }
            int frames = routine.Current is WaitForSeconds wait ? (int)System.Math.Round(wait.seconds / Engine.FixedStep) : 1;
            resumeFrame = Engine.Frame + System.Math.Max(frames, 1);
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

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>
        /// Host side: takes a prefab out of the scene and serves it under path.
        /// </summary>
        public static void Register(string path, GameObject prefab)
        {
            Engine.Roots.Remove(prefab);
            assets[path] = prefab;
        }

        internal static void Clear()
        {
            assets.Clear();
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HeaderAttribute : System.Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}

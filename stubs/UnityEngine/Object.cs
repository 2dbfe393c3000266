// Stand-in for the Unity engine (not a rebuild): objects, components, the frame loop and coroutines,
// with only the members that the game's scripts and the start call. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy; references to objects and components inside it, and the targets
        /// of its events' listeners, point to their copies. Awake runs once the copy is complete.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = original.Copy(map);
            foreach (var pair in map)
                if (pair.Value is Component c)
                    c.CopyFields((Component)pair.Key, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            Engine.doomed.Add(o);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only MonoBehaviours in the frame loop are searched here, so Transforms, Cameras and
            // Lights are never found; Unity finds any component of an active object.
            return Engine.behaviours.Where(b => b.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy)
                Wake();
        }

        /// <summary>Adding a RectTransform makes it the object's transform, as UI objects have.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Engine.behaviours.Add(m);
                if (activeInHierarchy)
                    m.Wake();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            // Components on inactive children are returned here too; Unity's
            // GetComponentInChildren skips inactive objects by default.
            return Hierarchy().OfType<T>().FirstOrDefault();
        }

        internal IEnumerable<Component> Hierarchy()
        {
            return components.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));
        }

        internal void Wake()
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
                m.Wake();
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.active)
                    child.gameObject.Wake();
        }

        /// <summary>An inactive copy of the hierarchy, its fields not yet copied.</summary>
        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { active = false };
            map[this] = copy;
            foreach (Component c in components)
                map[c] = c.GetType() == typeof(Transform) ? copy.transform : copy.Add(c.GetType());
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.Copy(map);
                childCopy.active = child.gameObject.active;
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default;
        }

        /// <summary>Copies the public fields, as Unity copies serialized ones.</summary>
        internal void CopyFields(Component source, Dictionary<object, object> map)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(source);
                    // Listeners added with AddListener are copied here, their targets remapped;
                    // Unity serializes only persistent listeners, so its clones lose runtime ones.
                    if (v is UnityEventBase e)
                        v = e.Copy(map);
                    else if (v is Object && map.TryGetValue(v, out object copy))
                        v = copy;
                    // Arrays and lists are shared with the source here, where Unity gives the
                    // clone its own copy, and private SerializeField fields are not copied, unlike
                    // Unity.
                    f.SetValue(this, v);
                }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        bool awoken;
        internal bool started;
        List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(routine);
            coroutines.Add(c);
            if (!c.Step())
                coroutines.Remove(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && !c.Step())
                    coroutines.Remove(c);
        }

        internal void Wake()
        {
            if (awoken)
                return;
            awoken = true;
            Call("Awake");
        }

        /// <summary>Calls a message such as Update; an exception is printed and the frame goes on, as in Unity.</summary>
        internal void Call(string message)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class Coroutine
    {
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float wait;

        internal Coroutine(IEnumerator routine)
        {
            stack.Push(routine);
        }

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds game time, an IEnumerator runs to its end first.</summary>
        internal bool Step()
        {
            if ((wait -= Time.deltaTime) > 0)
                return true;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                    stack.Pop();
                else if (top.Current is IEnumerator nested)
                    stack.Push(nested);
                else
                {
                    // Any other yielded value, a Coroutine included, waits one frame here; Unity
                    // waits for a yielded Coroutine to finish.
                    wait = (top.Current as WaitForSeconds)?.seconds ?? 0;
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>The host's entry: Unity's frame loop.</summary>
    public static class Engine
    {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> doomed = new List<Object>();

        /// <summary>Forgets every object, as loading a new scene does.</summary>
        public static void NewScene()
        {
            behaviours.Clear();
            doomed.Clear();
            Time.timeScale = 1;
        }

        /// <summary>One frame: Start where due, Update, coroutines, then what was destroyed goes.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            List<MonoBehaviour> all = behaviours.ToList();
            foreach (MonoBehaviour b in all)
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (MonoBehaviour b in all)
                if (b.started && b.isActiveAndEnabled)
                    b.Call("Update");
            // Coroutines step even on inactive or disabled behaviours, and an exception in one is
            // not caught; Unity stops coroutines of a deactivated object and logs such exceptions.
            foreach (MonoBehaviour b in all)
                b.StepCoroutines();
            // No OnEnable, OnDisable or OnDestroy is ever called here, and a destroyed object
            // still compares unequal to null, unlike Unity.
            foreach (Object o in doomed.ToList())
            {
                if (o is GameObject go)
                {
                    go.transform.SetParent(null);
                    go.active = false;
                    List<Component> gone = go.Hierarchy().ToList();
                    behaviours.RemoveAll(gone.Contains);
                }
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    behaviours.Remove(c as MonoBehaviour);
                }
            }
            doomed.Clear();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 position
        {
            // Parent scale is ignored here; Unity scales the local position by it.
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax;
    }

    public class Camera : Behaviour
    {
        /// <summary>Renders one frame; the stand-in draws nothing.</summary>
        public void Render()
        {
        }
    }

    public class Light : Behaviour
    {
    }
}

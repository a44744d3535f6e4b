// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Unity's null rule holds: a destroyed object compares equal to null and is false as a bool.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        internal bool Destroyed;
        private string _name;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static implicit operator bool(Object o) => !IsDead(o);

        private static bool IsDead(Object o) => ReferenceEquals(o, null) || o.Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsDead(a) || IsDead(b))
            {
                return IsDead(a) && IsDead(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && Destroyed;
        public override int GetHashCode() => _id;
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj, 0);

        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.KeepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                found.AddRange(go.Components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, position, rotation, null);
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool KeepOnLoad;
        internal bool IsAsset;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Engine.LoadingAsset) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            IsAsset = asset;
            Components.Add(new Transform { GameObjectRef = this });
            if (!asset)
            {
                Engine.Register(this);
            }
        }

        public Transform transform => (Transform)Components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._activeSelf || t.gameObject.Destroyed)
                    {
                        return false;
                    }
                }
                return !IsAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            var before = IsAsset ? null : Engine.ActiveBehaviours(this);
            _activeSelf = value;
            if (before != null)
            {
                Engine.Reactivate(this, before);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.GameObjectRef = this;
            Components.Add(c);
            if (c is Behaviour b && activeInHierarchy)
            {
                b.Awaken();
                if (b.enabled)
                {
                    b.Enabled();
                }
            }
            return c;
        }

        internal void AttachClone(Component c)
        {
            c.GameObjectRef = this;
            if (c is Transform)
            {
                Components[0] = c;
            }
            else
            {
                Components.Add(c);
            }
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => Components.FirstOrDefault(c => !c.Destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => Components.Where(c => !c.Destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject._activeSelf)
            {
                return;
            }
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.Children.ToList())
            {
                Collect(child, includeInactive, found);
            }
        }

        /// <summary>
        /// Inactive parents are searched too in this stub, while Unity's GetComponentInParent
        /// without includeInactive skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            var received = false;
            foreach (var c in Components.OfType<MonoBehaviour>().ToList())
            {
                // Disabled MonoBehaviours are skipped here, while Unity's SendMessage also calls
                // the method on disabled components.
                if (!c.Destroyed && activeInHierarchy && c.enabled)
                {
                    received |= Messages.Send(c, method, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {method} has no receiver on {name}");
            }
        }

        /// <summary>
        /// The options argument is ignored, so a missing receiver never logs an error, and disabled
        /// components are skipped; in Unity the default is RequireReceiver, which logs when nothing
        /// receives, and disabled components are called too.
        /// </summary>
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
        {
            foreach (var c in GetComponentsInChildren<MonoBehaviour>())
            {
                if (c.enabled)
                {
                    Messages.Send(c, method, value);
                }
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
                {
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject GameObjectRef;

        public GameObject gameObject => GameObjectRef;
        public Transform transform => GameObjectRef?.transform;

        public override string name
        {
            get => GameObjectRef?.name;
            set => GameObjectRef.name = value;
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string method) => gameObject.SendMessage(method);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver) =>
            gameObject.BroadcastMessage(method, value, options);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool Awoken;
        internal bool Started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (GameObjectRef != null && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Enabled();
                    }
                    else
                    {
                        Disabled();
                    }
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;

        internal void SetEnabledQuietly(bool value) { _enabled = value; }

        internal void Awaken()
        {
            if (Awoken)
            {
                return;
            }
            Awoken = true;
            Engine.Track(this);
            Messages.Send(this, "Awake", null);
        }

        internal void Enabled()
        {
            if (!Awoken)
            {
                Awaken();
                if (!_enabled || Destroyed || !gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            Messages.Send(this, "OnEnable", null);
        }

        internal void Disabled()
        {
            if (this is MonoBehaviour m && !gameObject.activeInHierarchy)
            {
                m.StopAllCoroutines();
            }
            Messages.Send(this, "OnDisable", null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            if (GameObjectRef == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return c;
            }
            Coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string method) => StartCoroutine(method, null);

        public Coroutine StartCoroutine(string method, object value) => StartCoroutine((IEnumerator)Messages.Call(this, method, value));

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Finished = true;
                Coroutines.Remove(routine);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Coroutines.ToList())
            {
                StopCoroutine(c);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity's HeaderAttribute keeps it in its header
        /// field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        /// <summary>
        /// The height is dropped here, while Unity's SpaceAttribute keeps it in its height field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }
}

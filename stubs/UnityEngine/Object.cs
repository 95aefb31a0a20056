// Stand-in for the Unity engine (UnityEngine): objects, components and their messages.
// A plain replacement that lets the game's scripts run; it draws nothing. Engine (Engine.cs) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Only this conversion sees destruction: == and != still compare references here, while
        /// Unity's overloaded == treats a destroyed object as null.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o != null && !o._destroyed;
        }

        public static Object Instantiate(Object original)
        {
            var source = ((GameObject)original).Tree().ToArray();
            var map = new Dictionary<Object, Object>();
            foreach (var go in source)
            {
                // Fields are copied shallowly and then pointed at the copies inside the tree, with
                // lists rebuilt but arrays left shared with the original; Unity copies through
                // serialization instead.
                map[go] = (Object)go.MemberwiseClone();
                foreach (var component in go._components)
                    map[component] = (Object)component.MemberwiseClone();
            }

            foreach (var copy in map.Values)
            {
                Remap(copy, map);
                var behaviour = copy as Behaviour;
                if (behaviour != null)
                    behaviour._awoken = behaviour._started = false;
            }

            var clone = (GameObject)map[original];
            clone.name += "(Clone)";
            clone.transform._parent = null;
            foreach (var go in source)
                Engine.Objects.Add((GameObject)map[go]);
            if (clone.activeSelf)
                Engine.Wake(clone);
            return clone;
        }

        private static void Remap(Object copy, Dictionary<Object, Object> map)
        {
            Func<object, object> mapped = value =>
                value is Object && map.ContainsKey((Object)value) ? map[(Object)value] : value;
            for (var type = copy.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                     BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(copy);
                    var list = value as IList;
                    if (list != null && !(value is Array))
                    {
                        var copied = (IList)Activator.CreateInstance(value.GetType());
                        foreach (var item in list)
                            copied.Add(mapped(item));
                        value = copied;
                    }

                    field.SetValue(copy, mapped(value));
                }
            }
        }

        public static void Destroy(Object obj)
        {
            // Only whole GameObjects can be destroyed here, as the cast fails for a component,
            // while Unity also destroys single components; as in Unity, removal waits until the
            // end of the frame.
            Engine.Doomed.Add((GameObject)obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go._components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        private bool _activeSelf = true;
        internal List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;

            _activeSelf = value;
            // Deactivating sends no OnDisable here, unlike Unity.
            if (activeInHierarchy)
                Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { _gameObject = this };
            _components.Add(component);
            var behaviour = component as Behaviour;
            if (behaviour != null && activeInHierarchy)
                behaviour.Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree().Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go._components.OfType<T>()).ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in _components.OfType<Behaviour>().ToArray())
                behaviour.Message(methodName, value);
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform._children.SelectMany(child => child.gameObject.Tree()));
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: switching it calls neither OnEnable nor OnDisable, as Unity does.
        /// </summary>
        public bool enabled = true;
        internal bool _awoken;
        internal bool _started;

        internal void Wake()
        {
            if (!_awoken)
            {
                _awoken = true;
                Message("Awake");
            }

            if (enabled)
                Message("OnEnable");
        }

        internal void Message(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null,
                    method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Vector3 position
        {
            // Sums local positions only; Unity's position also applies the parents' rotation and
            // scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (worldPositionStays)
                localPosition = position - parent.position;
            if (_parent != null)
                _parent._children.Remove(this);
            _parent = parent;
            parent._children.Add(this);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound " + clip.name + " at volume " + AudioListener.volume);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}

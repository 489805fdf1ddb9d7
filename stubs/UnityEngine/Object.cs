// Stand-in for the Unity engine: Object and GameObject (scene objects, components, destruction, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        internal static bool Dead(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            return da || db ? da && db : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Destruction, OnDestroy included, happens at once here; Unity's Destroy waits until after
        /// the current frame's update loop, so the object stays usable until then.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (Dead(obj))
                return;
            if (obj is GameObject g)
                Engine.DestroyObject(g, true);
            else if (obj is Component c)
                Engine.DestroyComponent(c);
            else
                obj.destroyed = true;
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original, null, null);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var g in Engine.SceneObjects())
            {
                var c = g.active ? g.GetComponent(type) : null;
                if (c != null)
                    return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool _active = true, isPrefab, dying;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            Engine.roots.Add(this);
        }

        public Transform transform => tr;
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();

        public bool active
        {
            get { return _active; }
            set
            {
                _active = value;
                if (value)
                    Engine.AwakeObject(this);
            }
        }

        public void SetActive(bool value) => active = value;

        public void SetActiveRecursively(bool value)
        {
            foreach (var g in Subtree().ToList())
                g._active = value;
            if (value)
                foreach (var g in Subtree().ToList())
                    Engine.AwakeObject(g);
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var k in tr.kids.ToList())
                foreach (var g in k.go.Subtree())
                    yield return g;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
                return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                if (_active)
                    Engine.Awake(b);
            }
            return c;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return Subtree().Where(g => g._active).SelectMany(g => g.comps).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// A message with no receiver is dropped silently; Unity's default for this call logs an
        /// error when none is found.
        /// </summary>
        public void SendMessageUpwards(string methodName)
        {
            for (var t = tr; t != null; t = t.parent)
            {
                if (!t.go._active)
                    continue;
                foreach (var b in t.go.comps.OfType<MonoBehaviour>().ToList())
                    if (!b.destroyed)
                        Engine.Send(b, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            if (!name.Contains('/'))
                return Engine.SceneObjects().FirstOrDefault(g => g._active && g.name == name);
            var t = Transform.Walk(null, name);
            return t != null && t.go._active ? t.go : null;
        }
    }
}

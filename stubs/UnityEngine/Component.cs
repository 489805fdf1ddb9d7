// Stand-in for the Unity engine: components, behaviours, scripts and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double time;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string level;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> kids = new List<Transform>();
        Vector3 lp, le, ls = Vector3.one;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return le; } set { le = value; } }
        public Quaternion localRotation { get { return Quaternion.Euler(le); } set { le = value.eulerAngles; } }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();

        public Vector3 position
        {
            // This adds the parent's world position to the local one and ignores the parent's
            // rotation and scale, unlike Unity, which applies both.
            get { return _parent == null ? lp : _parent.position + lp; }
            set { lp = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 eulerAngles
        {
            // This sums Euler angles per axis, unlike Unity, which composes rotations, so results
            // can differ once several axes turn.
            get { return _parent == null ? le : _parent.eulerAngles + le; }
            set { le = _parent == null ? value : value - _parent.eulerAngles; }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (value == this || (object)value == _parent)
                    return;
                Vector3 p = position, e = eulerAngles;
                if ((object)_parent != null)
                    _parent.kids.Remove(this);
                else
                    Engine.roots.Remove(go);
                _parent = value;
                if ((object)value != null)
                    value.kids.Add(this);
                else if (!go.isPrefab && !go.destroyed)
                    Engine.roots.Add(go);
                position = p;
                eulerAngles = e;
            }
        }

        /// <summary>
        /// This adds to the local Euler angles, unlike Unity, which composes a rotation; the two
        /// can differ when more than one axis turns.
        /// </summary>
        public void Rotate(Vector3 eulerAngles) => le += eulerAngles;
        public void RotateAroundLocal(Vector3 axis, float angle) => le += axis * (angle * Mathf.Rad2Deg);
        public Transform Find(string name) => Walk(this, name);
        public Transform FindChild(string name) => Walk(this, name);

        // Follows a "A/B" path of names from `from`; a leading "/" (or no `from`) starts at the scene's roots.
        internal static Transform Walk(Transform from, string path)
        {
            var names = path.Split('/');
            int i = 0;
            if (from == null || path.StartsWith("/"))
            {
                while (i < names.Length && names[i] == "")
                    i++;
                if (i == names.Length)
                    return null;
                var g = Engine.roots.FirstOrDefault(r => !r.destroyed && r.name == names[i]);
                if (g == null)
                    return null;
                from = g.tr;
                i++;
            }
            for (; i < names.Length && from != null; i++)
                if (names[i] != "")
                    from = from.kids.FirstOrDefault(k => !k.destroyed && k.name == names[i]);
            return from;
        }
    }
}

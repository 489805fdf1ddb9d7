using System.Collections.Generic;
using UnityEngine;

namespace IceEngine.Utils
{
    // Reusable objects waiting under a key; destroyed engine objects are never handed out.
    public static class SafeObjPool<T> where T : class
    {
        static readonly Dictionary<string, List<T>> pool = new Dictionary<string, List<T>>();

        static bool IsDead(T obj)
        {
            var engineObject = obj as Object;
            return obj == null || (!ReferenceEquals(engineObject, null) && engineObject == null);
        }

        // One waiting object, or null when none is left.
        public static T Get(string key)
        {
            List<T> waiting;
            if (key == null || !pool.TryGetValue(key, out waiting)) return null;
            waiting.RemoveAll(IsDead);
            if (waiting.Count == 0) return null;
            T obj = waiting[waiting.Count - 1];
            waiting.RemoveAt(waiting.Count - 1);
            return obj;
        }

        // Keeps obj waiting; a GameObject is deactivated.
        public static void Put(string key, T obj)
        {
            if (key == null || IsDead(obj)) return;
            List<T> waiting;
            if (!pool.TryGetValue(key, out waiting)) pool[key] = waiting = new List<T>();
            waiting.RemoveAll(IsDead);
            if (waiting.Contains(obj)) return;
            var go = obj as GameObject;
            if (go != null) go.SetActiveRecursively(false);
            waiting.Add(obj);
        }

        // Destroys everything waiting and empties the pool.
        public static void GC()
        {
            foreach (List<T> waiting in pool.Values)
            {
                foreach (T obj in waiting)
                {
                    var engineObject = obj as Object;
                    if (engineObject != null) Object.Destroy(engineObject);
                }
            }
            pool.Clear();
        }
    }
}

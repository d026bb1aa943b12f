// Stand-in for Unity's GameObject (UnityEngine is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, keep;

        /// <summary>
        /// Any string is taken here, while Unity throws when the tag is not defined in the Tag
        /// Manager.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.Register(this);
            tr = new Transform();
            Engine.Attach(this, tr);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (tr.parentT is null || tr.parentT.go.activeInHierarchy);

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (self == value || destroyed)
                return;
            bool was = activeInHierarchy;
            self = value;
            if (activeInHierarchy != was)
                Engine.Refresh(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T));

        public Component GetComponent(Type type)
        {
            if (destroyed)
                return null;
            foreach (Component c in comps)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        /// <summary>
        /// A destroyed object gives the default here, where Unity throws a
        /// MissingReferenceException for a GameObject that has been destroyed.
        /// </summary>
        public T GetComponent<T>()
        {
            if (!destroyed)
                foreach (Component c in comps)
                    if (c is T t)
                        return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, true, includeInactive);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, true, includeInactive);
            return list.ToArray();
        }

        // Depth first, this object first; inactive objects only when asked.
        void Collect<T>(List<T> list, bool deep, bool includeInactive)
        {
            if (destroyed || (deep && !includeInactive && !activeInHierarchy))
                return;
            foreach (Component c in comps)
                if (c is T t)
                    list.Add(t);
            if (deep)
                foreach (Transform child in tr.children)
                    child.go.Collect(list, true, includeInactive);
        }
    }
}

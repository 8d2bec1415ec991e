// Stand-in for Unity's GameObject: components, activation, tags, finding and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, keepOnLoad, template;
        Transform tf;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, EngineHost.creatingTemplates) { }
        internal GameObject(string name, bool asTemplate)
        {
            this.name = name;
            template = asTemplate;
            tf = new Transform();
            tf.go = this;
            components.Add(tf);
            if (!template) EngineHost.liveObjects.Add(this);
        }

        public Transform transform => tf;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (tf.parent == null || tf.parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            EngineHost.ActivationChanged(this, before);
        }

        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            if (type == typeof(Transform)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null && !r.m_Type0.IsAbstract) AddComponent(r.m_Type0);
            var c = Component.Create(type, this);
            if (!template && activeInHierarchy) EngineHost.Activate(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => Alive(c) && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component[] GetComponents(Type type) => components.Where(c => Alive(c) && type.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component GetComponentInChildren(Type type) => InChildren(type, false).FirstOrDefault();
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        internal IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in components.ToArray())
                if (Alive(c) && type.IsInstanceOfType(c)) yield return c;
            foreach (var child in tf.children.ToArray())
                foreach (var c in child.go.InChildren(type, includeInactive)) yield return c;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineHost.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains('/'))
            {
                bool rooted = name.StartsWith("/");
                string path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                string first = cut < 0 ? path : path.Substring(0, cut), rest = cut < 0 ? null : path.Substring(cut + 1);
                foreach (var go in EngineHost.liveObjects.ToArray())
                {
                    if (!Alive(go) || go.name != first || (rooted && go.tf.parent != null) || !go.activeInHierarchy) continue;
                    var t = rest == null ? go.tf : go.tf.Find(rest);
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
                return null;
            }
            return EngineHost.liveObjects.FirstOrDefault(g => Alive(g) && g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array here, and null from the two single-object
        /// finders above. Unity throws in that case.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.liveObjects.Where(g => Alive(g) && g.tag == tag && g.activeInHierarchy).ToArray();

        public Animation animation => GetComponent<Animation>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider collider => GetComponent<Collider>();
        public Light light => GetComponent<Light>();
    }
}

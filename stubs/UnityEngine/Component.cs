// Stand-in for Unity's Component: something attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] static GameObject constructingFor;
        internal GameObject go;

        public Component() { go = constructingFor; }

        internal static Component Create(Type type, GameObject owner)
        {
            var before = constructingFor;
            constructingFor = owner;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.go = owner;
                owner.components.Add(c);
                return c;
            }
            finally { constructingFor = before; }
        }

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go?.tag; set => go.tag = value; }
        /// <summary>
        /// Tags are compared as plain strings, so an undefined tag just gives false here, where
        /// Unity also reports that the tag is not defined.
        /// </summary>
        public bool CompareTag(string t) => go.tag == t;

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

        public Animation animation => go.animation;
        public Renderer renderer => go.renderer;
        public AudioSource audio => go.audio;
        public Collider collider => go.collider;
        public Light light => go.light;
    }
}

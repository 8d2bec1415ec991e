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
        public bool CompareTag(string t) => go.tag == t;

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string type) => go.GetComponent(type);
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public Component GetComponentInParent(Type type) => go.GetComponentInParent(type);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => go.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => go.BroadcastMessage(methodName, parameter, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);

        public Animation animation => go.animation;
        public Renderer renderer => go.renderer;
        public AudioSource audio => go.audio;
        public Collider collider => go.collider;
        public Light light => go.light;
        public Camera camera => go.camera;
    }
}

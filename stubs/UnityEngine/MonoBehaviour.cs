// Stand-in for Unity's MonoBehaviour: scripts, with coroutines and Invoke.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineHost.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = EngineHost.Invoke(m, this, value, value != null) as IEnumerator;
            return routine == null ? null : EngineHost.StartCoroutine(this, routine, methodName);
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        public bool IsInvoking() => EngineHost.invokes.Any(i => i.owner == (object)this);
        public bool IsInvoking(string methodName) => EngineHost.invokes.Any(i => i.owner == (object)this && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}

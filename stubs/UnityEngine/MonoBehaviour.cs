// Stand-in for Unity's MonoBehaviour: scripts, with coroutines and InvokeRepeating.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineHost.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = EngineHost.Invoke(m, this, value, value != null) as IEnumerator;
            return routine == null ? null : EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, c => c.methodName == methodName);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
    }
}

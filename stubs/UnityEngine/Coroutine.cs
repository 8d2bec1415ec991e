// Stand-in for Unity's Coroutine: a running routine; yielding it waits until it has finished.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal double resumeAt;
        internal int lastStepFrame = -1;
        internal bool done;
    }
}

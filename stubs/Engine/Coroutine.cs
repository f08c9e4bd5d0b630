// Stand-in for the Unity engine: coroutines and what they wait on (null, WaitForSeconds, a nested
// coroutine, an IEnumerator, a CustomYieldInstruction such as WWW).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        int resumeFrame;
        float resumeTime;
        Coroutine inner;
        CustomYieldInstruction custom;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        bool Waiting
        {
            get
            {
                if (inner != null && !inner.done)
                    return true;
                if (custom != null && custom.keepWaiting)
                    return true;
                return Time.frameCount < resumeFrame || Time.time < resumeTime;
            }
        }

        /// <summary>Runs the routine up to its next yield, unless what it waits on is not over.</summary>
        internal void Step()
        {
            if (done || Waiting)
                return;
            inner = null;
            custom = null;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            resumeFrame = Time.frameCount + 1;
            object y = routine.Current;
            if (y is WaitForSeconds w)
                resumeTime = Time.time + w.seconds;
            else if (y is Coroutine c)
                inner = c;
            else if (y is CustomYieldInstruction cy)
                custom = cy;
            else if (y is IEnumerator e)
                inner = owner.StartCoroutine(e);
        }
    }
}

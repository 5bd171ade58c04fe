// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, its Invoke and coroutines, and
// WaitForSeconds. Lifecycle methods are found by name and called by EngineHost.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool isAwake;
        internal bool isStarted;

        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add(new EngineHost.Invocation { behaviour = this, methodName = methodName, dueTime = EngineHost.time + time });
        }

        /// <summary>
        /// Runs the routine to its first yield at once; EngineHost resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.Routine newRoutine = new EngineHost.Routine { behaviour = this, enumerator = routine };
            if (newRoutine.MoveNext())
            {
                EngineHost.routines.Add(newRoutine);
            }
        }

        internal void Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

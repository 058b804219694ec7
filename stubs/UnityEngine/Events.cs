// Stand-in for Unity's UnityEngine.Events: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners whose target is an object inside an instantiated hierarchy are pointed at its copy,
    /// as Unity does with the calls the inspector wires.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        /// <summary>
        /// Every listener is copied, and those whose target the remap changes are rebound to the
        /// new target. Unity carries only persistent, inspector-wired calls into an instantiated
        /// copy and drops listeners added with AddListener.
        /// </summary>
        internal UnityEventBase CloneWith(Func<object, object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate call in calls)
            {
                object target = remap(call.Target);
                copy.calls.Add(target != call.Target ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call);
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in calls.ToArray())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in calls.ToArray())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}

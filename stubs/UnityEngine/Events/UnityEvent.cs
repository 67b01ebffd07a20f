// Stand-in for UnityEngine.Events: UnityEvent and UnityEvent<T> with listeners added in code, and the
// persistent calls an inspector would set up (a target and a method name), copied with prefabs.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // What an inspector does: calls the target's method, with its one argument parsed from text.
        public void AddPersistentListener(Object target, string methodName, string argument = null) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        protected void InvokePersistent(object dynamicArg) {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) {
                if (call.target == null) continue;
                System.Reflection.MethodInfo m = null;
                // This stub picks the method by name and parameter count at each call and converts
                // the argument from text, while Unity binds a persistent call to a set method
                // signature with a stored typed argument.
                foreach (var candidate in call.target.GetType().GetMethods())
                    if (candidate.Name == call.methodName && candidate.GetParameters().Length <= 1) { m = candidate; if (candidate.GetParameters().Length == (call.argument != null || dynamicArg != null ? 1 : 0)) break; }
                if (m == null) { Debug.LogError("Missing method " + call.methodName + " on " + call.target.name); continue; }
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new object[] {
                    call.argument != null ? Convert.ChangeType(call.argument, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) : dynamicArg };
                try { m.Invoke(call.target, args); }
                catch (System.Reflection.TargetInvocationException e) { EngineHost.LogException(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() {
            InvokePersistent(null);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        [NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}

// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not available here): base of the game's scripts. Its
// messages (Awake, Start, Update, ...) are found by name and called by Host.Step/Engine; Invoke* calls a method by
// name after a delay of scaled time; coroutines run by the Scheduler (Coroutines.cs).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) { Debug.Log(message); }

        // ---- Invoke ----
        public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Scheduler.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Scheduler.IsInvoking(this, methodName); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Scheduler.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return Scheduler.Start(this, methodName, false, null); }
        public Coroutine StartCoroutine(string methodName, object value) { return Scheduler.Start(this, methodName, true, value); }

        public void StopCoroutine(string methodName) { Scheduler.Stop(this, c => c.methodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Scheduler.Stop(this, c => c == routine); }
    }
}

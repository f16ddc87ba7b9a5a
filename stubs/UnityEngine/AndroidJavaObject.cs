// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Java bridge on Android, not available here):
// there is no Java VM, so calls do nothing and results are default(T) (null objects).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}

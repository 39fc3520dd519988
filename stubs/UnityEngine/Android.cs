// Stand-in for UnityEngine's AndroidJavaClass, AndroidJavaObject and AndroidJavaRunnable: there is no Java VM on this host, so statics read as null and calls do nothing.
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) => default(T);
    }
}

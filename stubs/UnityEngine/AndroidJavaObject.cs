// Stands in for Unity's AndroidJavaObject: a handle to a Java object on the device. Here it is a
// named placeholder; the only object handed out is the activity and its content resolver.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string javaName;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaName = className;
        }

        // activity.getContentResolver() answers a resolver; other calls answer the type's default.
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (methodName == "getContentResolver" && typeof(ReturnType) == typeof(AndroidJavaObject))
            {
                return (ReturnType)(object)new AndroidJavaObject("android.content.ContentResolver");
            }
            return default(ReturnType);
        }

        // Releases the handle; a placeholder holds nothing.
        public void Dispose()
        {
        }
    }
}

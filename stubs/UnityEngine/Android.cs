// Stand-in for Unity's Android bridge, written for this project. There is no Android device here:
// every call answers with nothing, an object that stands for Java's null, 0 or an empty array, so no
// check that asks the device can pass.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) => Nothing<T>();

        public T Get<T>(string fieldName) => Nothing<T>();

        public T GetStatic<T>(string fieldName) => Nothing<T>();

        private static T Nothing<T>()
        {
            if (typeof(T).IsArray)
            {
                return (T)(object)Array.CreateInstance(typeof(T).GetElementType(), 0);
            }
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}

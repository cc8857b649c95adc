// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (there is no Android, so no Java VM, here): a handle only names a Java reference; a call that passes arguments throws, as they cannot reach Java.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string _reference;

        internal AndroidJavaObject(string reference)
        {
            _reference = reference;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(_reference + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (args.Length != 0)
            {
                throw new NotSupportedException("No Java VM here to call " + _reference + "." + methodName);
            }
            return (T)(object)new AndroidJavaObject(_reference + "." + methodName + "()");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}

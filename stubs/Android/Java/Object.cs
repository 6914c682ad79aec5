// Stands in for Java.Lang (Object, the disposable base of Java-backed classes, and Math) and
// Android.Runtime's IJavaObject, which that base implements.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public static class Math
    {
        public static double Sin(double a) => System.Math.Sin(a);
        public static double Cos(double a) => System.Math.Cos(a);
        public static double ToRadians(double degrees) => degrees * System.Math.PI / 180;
    }
}

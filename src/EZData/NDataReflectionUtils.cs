/*
 * Thin static wrappers that forward type checks, public member lookup and delegate creation
 * straight to System.Reflection, with no caching.
 */
using System;
using System.Reflection;

namespace EZData
{
    public static class NDataReflectionUtils
    {
        public static bool IsValueType(Type type)
        {
            return type.IsValueType;
        }

        public static PropertyInfo GetProperty(Type type, string name)
        {
            // Finds only public properties; returns null when none has this name.
            return type.GetProperty(name);
        }

        public static MethodInfo GetMethod(Type type, string name)
        {
            // Throws AmbiguousMatchException when the method is overloaded, and returns null when
            // no public method has this name.
            return type.GetMethod(name);
        }

        public static bool IsEnum(Type type)
        {
            return type.IsEnum;
        }

        public static FieldInfo GetField(Type type, string name)
        {
            return type.GetField(name);
        }

        public static Delegate CreateDelegate(Type type, object target, MethodInfo method)
        {
            // Throws ArgumentException when the method's signature does not fit the delegate type.
            return Delegate.CreateDelegate(type, target, method);
        }
    }
}

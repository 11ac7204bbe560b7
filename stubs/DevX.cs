// Stand-in for the DevXUnity runtime helper: reaches an instance member by name through
// reflection, public or not, declared on the instance's class or any base class.
using System;
using System.Reflection;

namespace DevX
{
    public static class DevXUnity
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The first and third arguments are always null from the game's callers and are not used.

        public static object CallMethodEx(object a, object instance, object c, string method_name, object[] args)
        {
            for (Type type = instance.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(Members))
                {
                    if (method.Name == method_name && method.GetParameters().Length == args.Length)
                    {
                        return method.Invoke(instance, args);
                    }
                }
            }
            throw new MissingMethodException(instance.GetType().FullName, method_name);
        }

        public static object GetFieldEx(object a, object instance, object c, string field_name)
        {
            return Field(instance, field_name).GetValue(instance);
        }

        public static object SetFieldEx(object a, object instance, object c, string field_name, object value)
        {
            Field(instance, field_name).SetValue(instance, value);
            return value;
        }

        public static object GetPropertyEx(object a, object instance, object c, string property_name)
        {
            return Property(instance, property_name).GetValue(instance);
        }

        public static object SetPropertyEx(object a, object instance, object c, string property_name, object value)
        {
            Property(instance, property_name).SetValue(instance, value);
            return value;
        }

        private static FieldInfo Field(object instance, string name)
        {
            for (Type type = instance.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Members);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(instance.GetType().FullName, name);
        }

        private static PropertyInfo Property(object instance, string name)
        {
            for (Type type = instance.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(name, Members);
                if (property != null)
                {
                    return property;
                }
            }
            throw new MissingMemberException(instance.GetType().FullName, name);
        }
    }
}

/*
 * Builds the default implementation named by a type's DefaultClassAttribute, passing args to its
 * constructor.
 */
using System;
using System.Reflection;

public static class ClassFactory
{
    public static T Default<T>(params object[] args)
    {
        var attr = GetCustomAttribute<DefaultClassAttribute>(typeof(T));
        // An interface T is accepted when implementType implements an interface with the same
        // simple Name, so the namespace is not compared.
        if (attr != null && (attr.implementType.IsSubclassOf(typeof(T)) || attr.implementType.GetInterface(typeof(T).Name) != null))
        {
            return (T)attr.implementType.Assembly.CreateInstance(
                attr.implementType.FullName,
                false,
                BindingFlags.CreateInstance,
                null,
                args,
                null,
                null);
        }

        // Types with no attribute, or whose implementation neither derives from T nor implements
        // it, end here.
        throw new Exception("the class do not contains DefaultClassAttribute which means attribute == null or attribute.implementType.IsSubclassOf(typeof(T)) is false");
    }
    

    public static T GetCustomAttribute<T>(this MemberInfo info) where T : Attribute
    {
        // Returns null when the attribute is absent and throws AmbiguousMatchException when it
        // appears more than once.
        return (T)Attribute.GetCustomAttribute(info, typeof(T));
    }
}

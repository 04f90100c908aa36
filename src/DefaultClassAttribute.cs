/*
 * Marks a class or interface with the concrete type that ClassFactory.Default should build for it.
 * The constructor leaves paramTypes unset.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
public class DefaultClassAttribute : Attribute
{
    public Type implementType;
    public Type[] paramTypes;
    public DefaultClassAttribute(Type implementType)
    {
        this.implementType = implementType;
    }
}

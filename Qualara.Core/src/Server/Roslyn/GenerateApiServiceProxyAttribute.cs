/*
 * Empty marker attributes, told apart only by their names and by the targets each allows: classes,
 * methods, or both classes and properties.
 */
using System;

namespace Qualara.Core.Server.Roslyn
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GenerateApiServiceProxyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class SuppressApiServiceMethodNamingPolicyCheckAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SuppressRequestBaseTypeCheckAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class SuppressReturnTypeCheckAttribute : Attribute
    {
    }

    /// <summary>
    /// The only marker here that is allowed on properties as well as classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class SuppressRequiredValidationAttribute : Attribute
    {
    }
}

/*
 * Memberless marker attribute for classes and interfaces, not inherited by subclasses.
 */
using System;

namespace Qualara.Core.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public class DatabaseContextFromIdentityAttribute : Attribute
    {
    }
}

/*
 * Declares a class-only marker attribute with no data; derived classes do not inherit it.
 */
using System;

namespace Qualara.Core.Logging
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class LogAsFrequentCallAttribute : Attribute
    {
    }
}

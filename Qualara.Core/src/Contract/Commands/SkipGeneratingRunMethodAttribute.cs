/*
 * Marker attribute with no members that can be applied only to classes.
 */
using System;

namespace Qualara.Core.Contract.Commands
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SkipGeneratingRunMethodAttribute : Attribute
    {
    }
}

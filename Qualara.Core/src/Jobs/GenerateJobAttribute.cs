/*
 * Attribute with no members of its own that may only be placed on classes.
 */
using System;

namespace Qualara.Core.Jobs
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GenerateJobAttribute : Attribute
    {
    }
}

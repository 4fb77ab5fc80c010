/*
 * Empty marker attribute that AttributeUsage restricts to properties.
 */
using System;

namespace Qualara.Core.Contract.Audit
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AuditIgnoreAttribute : Attribute
    {
    }
}

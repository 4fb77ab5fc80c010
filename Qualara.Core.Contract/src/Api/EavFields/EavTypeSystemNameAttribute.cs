/*
 * Tags an EAV field class with a type system name; a class may carry several.
 */
using System;

namespace Qualara.Core.Contract.Api.EavFields;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class EavTypeSystemNameAttribute : Attribute
{
    public string SystemName { get; }

    public EavTypeSystemNameAttribute(string systemName)
    {
        SystemName = systemName;
    }
}

/*
 * Concrete EAV field base that adds a field type and a tag list to DataField. Create builds any
 * parameterless subclass with its names, its type and an empty tag list already set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

[DebuggerDisplay("EavField Id={Id} SystemName={SystemName}")]
public class EavField : DataField
{
    public static TField Create<TField>(string systemName, string displayName, EavFieldType eavFieldType)
        where TField : EavField, new() =>
        new()
        {
            SystemName = systemName,
            DisplayName = displayName,
            Type = eavFieldType,
            Tags = new List<EavFieldTag>()
        };

    public EavFieldType Type { get; set; }
    public IList<EavFieldTag> Tags { get; set; }
}

/*
 * Describes an EAV field type by id, system name, display name and kind. Create fills in every
 * member except Id, which keeps its default of 0.
 */
using System.Diagnostics;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

[DebuggerDisplay("EavFieldType Id={Id} SystemName={SystemName}")]
public class EavFieldType : IDomainEntity, IHaveSystemName
{
    public int Id { get; set; }

    public string SystemName { get; set; }

    public string DisplayName { get; set; }

    public EavFieldKind Kind { get; set; }

    public static EavFieldType Create(string systemName, string displayName, EavFieldKind kind)
    {
        return new EavFieldType
        {
            SystemName = systemName,
            DisplayName = displayName,
            Kind = kind
        };
    }
}

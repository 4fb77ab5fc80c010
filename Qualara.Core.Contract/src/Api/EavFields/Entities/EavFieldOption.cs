/*
 * One selectable option of an EAV field, with an id, a sort order and names.
 */
namespace Qualara.Core.Contract.Api.EavFields.Entities;

public class EavFieldOption : IDomainEntity, IHaveSystemName
{
    public int Id { get; set; }

    public int Order { get; set; }

    public string SystemName { get; set; }

    public string DisplayName { get; set; }
}

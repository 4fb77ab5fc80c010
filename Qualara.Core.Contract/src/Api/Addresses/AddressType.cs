/*
 * Describes one kind of address by id, system name and display name; its PublicModel attribute
 * also asks for a generated model-update type.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Addresses;

[PublicModel(GenerateIModelUpdate = BooleanOption.True)]
public class AddressType : IDomainEntity, IHaveSystemName
{
    public int Id { get; set; }
    public string SystemName { get; set; }
    public string DisplayName { get; set; }
    public bool IsSystem { get; set; }
}

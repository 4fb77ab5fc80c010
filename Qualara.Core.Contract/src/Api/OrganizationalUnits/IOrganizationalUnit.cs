using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.OrganizationalUnits;

[PublicModel(DeclareAsImplementedInterface = BooleanOption.True)]
public interface IOrganizationalUnit : IDomainEntity, IPolymorphicModel
{
    /// <summary>
    /// A short string that represents the organizational unit in various lists and trees.
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// C# only: ParentUnit is skipped for all other clients.
    /// </summary>
    [PublicModelProperty(SkipGeneration = BooleanOption.True, ApiClient = ApiClient.AllExceptCSharp)]
    IOrganizationalUnit? ParentUnit { get; }
}

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;


///<summary>
/// Model update that sets the user groups of <see cref=" ListSettings"/>.
///</summary>
public class SetListSettingsUserGroupsModelUpdate : IModelUpdateContract<ListSettings>
{
    /// <summary>
    /// Replaces the group assignment with this set of ids; being required, an empty list must be
    /// passed explicitly to state that no groups are assigned.
    /// </summary>
    public required IReadOnlyList<int> UserGroupIds
    {
        get;
        set;
    }
}

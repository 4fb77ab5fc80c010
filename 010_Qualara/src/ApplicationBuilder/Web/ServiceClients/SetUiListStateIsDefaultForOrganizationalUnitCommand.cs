/*
 * Command that marks or unmarks a UiListState as default for one organizational unit; unlike
 * SetUiListStateIsDefaultCommand, it also names the unit and returns Unit instead of
 * SetUiStateIsDefaultResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Command to set <see cref="UiListState.IsDefault"/> for an organizational unit. 
///</summary>
public class SetUiListStateIsDefaultForOrganizationalUnitCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<int>
{
    public required bool IsDefault
    {
        get;
        set;
    }
    public required int OrganizationalUnitId
    {
        get;
        set;
    }

    public required int UiListStateId
    {
        get;
        set;
    }
}

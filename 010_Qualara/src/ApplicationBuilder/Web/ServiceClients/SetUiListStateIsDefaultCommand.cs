using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Command to set the <see cref=" UiListState"/> as IsDefault. Can only be, when the <see cref=" UiStateAccessKind"/> is OrganizationalUnitContext. 
///</summary>
public class SetUiListStateIsDefaultCommand : ICommandWithResult<SetUiStateIsDefaultResult>, IMayDependOnInputCommand<int>
{
    public required bool IsDefault
    {
        get;
        set;
    }


    /// <summary>
    /// Being an IMayDependOnInputCommand&lt;int&gt;, the id can be supplied by an earlier command
    /// in a batch.
    /// </summary>
    public required int ListStateId
    {
        get;
        set;
    }
}

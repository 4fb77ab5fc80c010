using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Command to update <see cref="Issue"/> models.
///</summary>
public class UpdateIssueCommand
: ICommandWithResult<Unit>
{
    /// <summary>
    /// The entity id for which the issues belong to.
    /// </summary>
    public required int EntityId
    {
        get;
        set;
    }

    /// <summary>
    /// Applied to the issues of EntityId; the list starts empty so updates can be added directly.
    /// </summary>
    public List<IModelUpdateContract<Issue>> ModelUpdates
    {
        get;
        set;
    }

    public UpdateIssueCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<Issue>>();
    }
}

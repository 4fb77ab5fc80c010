using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Command to update <see cref="Feature"/> models.
///</summary>
public class UpdateFeatureCommand
: ICommandWithResult<Unit>
{
    /// <summary>
    /// The entity id for which the features belong to.
    /// </summary>
    public required int EntityId
    {
        get;
        set;
    }

    /// <summary>
    /// Applied to the features of EntityId; the constructor starts the list empty.
    /// </summary>
    public List<IModelUpdateContract<Feature>> ModelUpdates
    {
        get;
        set;
    }

    public UpdateFeatureCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<Feature>>();
    }
}

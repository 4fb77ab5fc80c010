using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Command to update <see cref="FeatureGroup"/> models.
///</summary>
public class UpdateFeatureGroupCommand
: ICommandWithResult<Unit>
{
    /// <summary>
    /// The entity id for which the feature groups belong to.
    /// </summary>
    public required int EntityId
    {
        get;
        set;
    }

    /// <summary>
    /// Applied to the feature groups of EntityId; the list starts empty so updates can be added
    /// directly.
    /// </summary>
    public List<IModelUpdateContract<FeatureGroup>> ModelUpdates
    {
        get;
        set;
    }

    public UpdateFeatureGroupCommand()
    {
        ModelUpdates = new List<IModelUpdateContract<FeatureGroup>>();
    }
}

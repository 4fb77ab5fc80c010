using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Command to update <see cref="ApplicationNotes"/> models.
///</summary>
public class UpdateApplicationNotesCommand
: ICommand
{
    /// <summary>
    /// The entity id for which the notes belong to.
    /// </summary>
    public required int EntityId
    {
        get;
        set;
    }

    /// <summary>
    /// Required with no initializer, unlike the other update commands, so callers must always pass
    /// a list, even an empty one.
    /// </summary>
    public required IList<IModelUpdateContract<ApplicationNotes>> ModelUpdates
    {
        get;
        set;
    }
}

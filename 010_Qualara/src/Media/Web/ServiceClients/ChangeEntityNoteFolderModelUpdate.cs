/*
 * Describes a change to an EntityNoteFolder whose only field, Name, is wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients
{
    public class ChangeEntityNoteFolderModelUpdate : IModelUpdateContract<EntityNoteFolder>
    {
        public Optional<string> Name { get; set; }
    }
}

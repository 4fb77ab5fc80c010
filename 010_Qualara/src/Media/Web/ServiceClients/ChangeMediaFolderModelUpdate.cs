/*
 * Describes a change to a MediaFolderEditModel whose single field, Name, is wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients
{
    public class ChangeMediaFolderModelUpdate : IModelUpdateContract<MediaFolderEditModel>
    {
        public Optional<string> Name { get; set; }
    }
}

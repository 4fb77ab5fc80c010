/*
 * Applies model updates to the text snippet with the given id within an organizational unit, and
 * returns a result holding an id.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class UpdateTextSnippetCommand : ICommandWithResult<TextSnippetUpdateResult>
    {
        public required int EntityId { get; set; }
        public List<IModelUpdateContract<TextSnippet>> ModelUpdates { get; set; }
        public required int OrganizationalUnitId { get; set; }
        public UpdateTextSnippetCommand()
        {
            // ModelUpdates is not required and starts as an empty list, so a command built without
            // updates carries none instead of null.
            ModelUpdates = new List<IModelUpdateContract<TextSnippet>>();
        }
    }
}

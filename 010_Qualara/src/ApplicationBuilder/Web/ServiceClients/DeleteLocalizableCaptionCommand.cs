/*
 * Carries the data to delete one localizable caption, identified by the required EntityId, plus a
 * list of model updates typed to LocalizableCaption; the command declares Unit as its result type.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class DeleteLocalizableCaptionCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }

        public List<IModelUpdateContract<LocalizableCaption>>? ModelUpdates { get; set; }

        public DeleteLocalizableCaptionCommand()
        {
            // A new command starts with an empty, non-null update list, but the property is still
            // nullable and a caller may set it to null afterwards.
            ModelUpdates = new List<IModelUpdateContract<LocalizableCaption>>();
        }
    }
}

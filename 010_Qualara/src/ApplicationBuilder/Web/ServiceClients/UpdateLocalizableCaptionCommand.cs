/*
 * Unit-result command applying model updates to the LocalizableCaption with EntityId; ModelUpdates
 * starts as an empty list, not null.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateLocalizableCaptionCommand : ICommandWithResult<Unit>
{
    public required int EntityId { set; get; }
    public List<IModelUpdateContract<LocalizableCaption>> ModelUpdates { set; get; } = [];
}

/*
 * Unit-result command applying model updates to the NotificationActionType with EntityId;
 * ModelUpdates need not be set and starts as an empty list.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateNotificationActionTypeCommand : ICommandWithResult<Unit>
{
    public required int EntityId { set; get; }
    public List<IModelUpdateContract<NotificationActionType>> ModelUpdates { set; get; } = [];
}

/*
 * Unit-result command applying model updates to the MenuLayout with EntityId; only EntityId is
 * required, and ModelUpdates starts empty.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateMenuLayoutCommand : ICommandWithResult<Unit>
{
    public required int EntityId { set; get; }
    public List<IModelUpdateContract<MenuLayout>> ModelUpdates { set; get; } = [];
}

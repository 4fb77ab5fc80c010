/*
 * Command with a Unit result that carries a required list of reserve sources.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class ApplyReservesCommand : ICommandWithResult<Unit>
{
    public required IList<ApplyReserveSource> Sources { get; set; }
}

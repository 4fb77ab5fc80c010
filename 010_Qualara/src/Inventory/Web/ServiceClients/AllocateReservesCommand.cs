/*
 * Command that allocates reserves on an appendix from a required list of sources and returns
 * AllocateReservesResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReservesCommand : ICommandWithResult<AllocateReservesResult>
{
    public required int AppendixId { get; set; }
    public required IList<AllocateReserveSource> Sources { get; set; }
}

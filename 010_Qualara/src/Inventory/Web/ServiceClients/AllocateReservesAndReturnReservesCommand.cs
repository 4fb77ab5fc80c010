/*
 * Command that allocates reserves and return reserves against a required stock appendix id. Each
 * of the two source lists is wrapped in Optional, and the generic interface pins the combined
 * result type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReservesAndReturnReservesCommand : ICommandWithResult<AllocateReservesAndReturnReservesResult>
{
    public Optional<IList<AllocateReserveSource>> AllocateReserveSources { get; set; }
    public Optional<IList<AllocateReturnReserveSource>> AllocateReturnReserveSources { get; set; }
    public required int StockAppendixId { get; set; }
}

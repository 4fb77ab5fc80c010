/*
 * Command carrying the return-reserve sources for one appendix; its result is
 * AllocateReturnReservesResult, and it declares CreateReserveAppendixResult as the input it may
 * depend on.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReturnReservesCommand
    : ICommandWithResult<AllocateReturnReservesResult>, IMayDependOnInputCommand<CreateReserveAppendixResult>
{
    public int AppendixId { get; set; }

    public required IList<AllocateReturnReserveSource> Sources { get; set; }
}

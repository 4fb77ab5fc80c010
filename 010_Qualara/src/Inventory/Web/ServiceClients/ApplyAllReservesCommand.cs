/*
 * Command for one required appendix id with an optional financial date; it returns Unit and may
 * take a CreateReserveAppendixResult as input.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class ApplyAllReservesCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<CreateReserveAppendixResult>
{
    public required int AppendixId { get; set; }
    public Optional<DateTimeOffset> FinancialDate { get; set; }
}

/*
 * Command asking the given agent profile to print the last card transaction; its result is Unit,
 * so it carries no data.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintLastCardTransactionCommand : ICommandWithResult<Unit>
{
    public required int AgentProfileId { get; set; }
}

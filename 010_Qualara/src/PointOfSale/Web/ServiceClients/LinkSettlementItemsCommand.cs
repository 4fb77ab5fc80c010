/*
 * Command to link settlement items for one settlement id, declared as returning Unit rather than a
 * value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class LinkSettlementItemsCommand
    : ICommandWithResult<Unit>
{
    public required int SettlementId { get; set; }
}

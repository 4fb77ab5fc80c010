/*
 * Command to reprint a refund receipt, declared with a Unit result rather than as a plain
 * ICommand.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintSaleRefundReceiptCommand : ICommandWithResult<Unit>
{
	public required int AgentProfileId { get; set; }

	public required int SaleRefundId { get; set; }
}

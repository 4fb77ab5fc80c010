/*
 * Command to reprint a sale's receipt on the given agent profile.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintSaleReceiptCommand : ICommand
{
	public required int AgentProfileId { get; set; }

	public required int SaleId { get; set; }
}

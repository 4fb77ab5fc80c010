/*
 * Command to reserve a sale; AgentProfileId is Optional and may be omitted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReserveSaleCommand : ICommand
{
	public Optional<int> AgentProfileId { get; set; }

	public required int SaleId { get; set; }
}

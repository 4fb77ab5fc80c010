/*
 * Command to retry booking of the settlement with this id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RetrySettlementBookingCommand : ICommand
{
	public required int SettlementId { get; set; }
}

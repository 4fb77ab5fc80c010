/*
 * Command to retry the main accounting flow for one settlement.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RetryMainSettlementAccountingFlowProcessingCommand : ICommand
{
	public required int SettlementId { get; set; }
}

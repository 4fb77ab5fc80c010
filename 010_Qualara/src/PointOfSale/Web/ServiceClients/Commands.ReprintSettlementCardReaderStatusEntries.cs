/*
 * Command to reprint a settlement's card reader status entries; its result reports success and a
 * result code.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintSettlementCardReaderStatusEntriesCommand : ICommandWithResult<ReprintSettlementCardReaderStatusEntriesResult>
{
	public required int AgentProfileId { get; set; }

	public required int SettlementId { get; set; }
}

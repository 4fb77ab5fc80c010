/*
 * Push payload carrying a settlement and the card reader status entries to print.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintSettlementCardReaderStatusEntriesRequestMessagePayload : IPushMessagePayload
{
	public ReprintSettlementCardReaderStatusEntriesRequestMessagePayload()
	{
		// Starts empty, so callers can add entries without creating the list first.
		StatusEntries = new List<SettlementCardReaderStatusEntry>();
	}

	public SettlementInfo Settlement { get; set; } = null!;

	public IList<SettlementCardReaderStatusEntry> StatusEntries { get; set; }
}

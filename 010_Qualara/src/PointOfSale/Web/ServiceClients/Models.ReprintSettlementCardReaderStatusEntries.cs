/*
 * Result of reprinting settlement card reader status entries. Success is declared first, so it is
 * the default code.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum ReprintSettlementCardReaderStatusEntriesResultCode
{
	Success,
	IncludedFailedOperations
}

public class ReprintSettlementCardReaderStatusEntriesResult
{
	public bool IsSuccess { get; set; }

	public ReprintSettlementCardReaderStatusEntriesResultCode ResultCode { get; set; }
}

/*
 * Immutable bank line record with value equality; matched status depends only on MatchId.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed record BankLine
(
	int Id,
	DateTimeOffset Date,
	string Text,
	decimal Amount,
	int? AccountNumber,
	int? MatchId,
	bool IsReady,
	bool IsProcessed,
	bool IsRemovedFromBank
)
{
	public bool IsMatched => MatchId.HasValue;
}

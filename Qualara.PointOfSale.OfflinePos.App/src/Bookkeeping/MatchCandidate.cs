/*
 * Immutable match candidate record whose Key combines Kind with whichever entry ID is set.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed record MatchCandidate
(
	ImportAccountingMatchCandidateKind Kind,
	int? FinancialEntryId,
	int? DraftEntryId,
	DateTimeOffset Date,
	string Text,
	decimal Amount,
	int AccountNumber,
	bool IsMatched
)
{
	/// <summary>
	/// FinancialEntryId wins over DraftEntryId; with both null the key ends in a bare dash.
	/// </summary>
	public string Key => $"{Kind}-{FinancialEntryId ?? DraftEntryId}";
}

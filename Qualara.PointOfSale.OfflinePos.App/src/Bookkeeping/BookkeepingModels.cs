/*
 * Immutable records holding bookkeeping data for an appendix: its booked and drafted entries,
 * attached documents, per-account movement totals and the actors shown in a ledger.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping
{
    public sealed record BookedEntry(
        int Id,
        int AppendixNo,
        DateTimeOffset Date,
        int? AccountNumber,
        string? AccountName,
        string? Description,
        decimal Amount,
        string? VatCode,
        EntryKind Kind,
        DateTimeOffset? BookedAt)
    {
        /// <summary>
        /// Debit and Credit split the signed Amount so that each side is positive or null; for
        /// example, -250 gives a null Debit and a Credit of 250, and zero gives null for both.
        /// </summary>
        public decimal? Debit => Amount > 0 ? (decimal?)Amount : null;
        public decimal? Credit => Amount < 0 ? (decimal?)-Amount : null;
    }

    public sealed record AppendixDetails(
        int Id,
        int AppendixNo,
        string? Draft,
        int DraftId,
        DateTimeOffset? CreatedAt,
        bool IsReversed,
        IReadOnlyList<BookedEntry> Booked,
        IReadOnlyList<BookedEntry> Drafted);

    public sealed record AppendixDocument(
        int Id,
        string? Name,
        int MediaItemId,
        string? MimeType,
        DateTimeOffset? AddedAt);

    public sealed record AccountMovementRow(int AccountNumber, string? AccountName, decimal Primo, decimal Movements, decimal Ultimo);

    public sealed record LedgerActor(int Id, string Name)
    {
        /// <summary>
        /// Shows the name with the id in brackets, for example "Till (7)".
        /// </summary>
        public string Caption => $"{Name} ({Id})";
    }
}

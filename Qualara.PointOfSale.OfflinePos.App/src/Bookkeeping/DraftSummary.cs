/*
 * Immutable summary of a draft; the number-series and draft-type ids are optional init-only
 * properties kept outside the constructor.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

using Qualara.Accounting.Web.ServiceClients;

public sealed record DraftSummary(
    int Id,
    string Name,
    string Identifier,
    int LineCount,
    EntryKind DefaultKind,
    DefaultSelectedCellKind DefaultCell,
    bool IsAutoBook,
    bool SkipVatFromAccount)
{
    public int? NumberSeriesId { get; init; }
    public int? DraftTypeId { get; init; }
}

using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// A stock-draft journal.
/// </summary>
/// <param name="Id">The journal's id, for binding new drafts to it.</param>
/// <param name="DisplayName">The name it shows under.</param>
/// <param name="OrganizationalUnitId">The unit it belongs to, when it has one.</param>
/// <param name="BooksAtOnce">
/// True when a draft in it is booked as soon as it is saved.
/// </param>
/// <param name="Kind">What a draft in the journal is.</param>
/// <param name="GeneratesAccounting">
/// True when a draft in it is booked through to the books.
/// </param>
public sealed record StockJournal(
    int Id,
    string DisplayName,
    int? OrganizationalUnitId,
    bool BooksAtOnce,
    StockDraftKind Kind = StockDraftKind.StockAdjustment,
    bool GeneratesAccounting = false);

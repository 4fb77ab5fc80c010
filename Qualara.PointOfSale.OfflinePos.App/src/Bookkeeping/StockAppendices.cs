/*
 * Builds a read-only view of one stock appendix for the cash register. AppendixAsync looks the
 * appendix up by its running number through the register's session, then fetches its recorded
 * entries in a second call keyed by the appendix id. Both are mapped to StockLine records.
 * Recorded entries go to Entries sorted by date, while Drafted is filled from the appendix's draft
 * positions only when no recorded entry came back, so at most one list is non-empty. Product names
 * come from the API data first, then from the local snapshot catalog.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// Read-only access to one stock appendix and its entries, fetched from the API.
/// </summary>
public sealed class StockAppendices(RegisterAccess access, SnapshotCatalog catalog)
{
    /// <summary>The appendix by its running number within the cash register (null if unknown).</summary>
    public async Task<StockAppendixDetails?> AppendixAsync(int appendixNo)
    {
        var appendix = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IStockAppendiciesApiServiceAsyncClient>().GetStockAppendixByAppendixNoAsync(
                new GetStockAppendixByAppendixNoRequest { AppendixNo = appendixNo, BelongsToOrganizationalUnitId = access.OrganizationalUnitId.ToOptional() }))
            .UnwrapValue().GetValueOrDefault());
        // An unknown number returns null before the second entries call is made.
        if (appendix is null)
        {
            return null;
        }

        // Entries are fetched separately; if there are no entries, fall back to the draft positions.
        var entries = (await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IStockEntryApiServiceAsyncClient>().GetStockEntriesForAppendixesAsync(
                new GetStockEntriesForAppendixesRequest { AppendixIds = new List<int> { appendix.Id } })).UnwrapValue()))
            .FirstOrDefault(it => it.Key == appendix.Id)?.GetValueOrDefault() ?? new List<StockEntry>();

        // A blank or whitespace description becomes null. Drafted lines get CostAmount as
        // CostPrice times Count (for example 2.50 × 4 = 10.00) and a null SalesAmount. Recorded
        // entries keep the amounts the API returned.
        return new StockAppendixDetails(
            appendix.Id,
            appendix.AppendixNo,
            string.IsNullOrWhiteSpace(appendix.Description) ? null : appendix.Description,
            appendix.StockDraft?.DisplayName,
            appendix.CreatedInfo?.ModifiedAt,
            entries.Select(it => new StockLine(
                    it.StockDate,
                    Name(it.ProductId, it.Product?.DisplayName),
                    it.Count,
                    it.CostPrice,
                    it.CostAmount,
                    it.SalesAmount,
                    it.Description))
                .OrderBy(it => it.Date)
                .ToList(),
            entries.Count > 0
                ? new List<StockLine>()
                : appendix.StockDraftEntries.Select(it => new StockLine(
                        it.StockDate,
                        Name(it.Product?.Id ?? 0, it.Product?.DisplayName),
                        it.Count,
                        it.CostPrice,
                        it.CostPrice * it.Count,
                        null,
                        it.Description))
                    .ToList());
    }

    /// <summary>
    /// Uses the given name if it has non-whitespace text and otherwise asks the catalog. A draft
    /// position without a product arrives here with id 0.
    /// </summary>
    private string Name(int productId, string? name)
    {
        if (!string.IsNullOrWhiteSpace(name))
        {
            return name;
        }

        // Only InvalidOperationException from the catalog is caught, giving a placeholder such as
        // #42 instead of failing the whole appendix; other exceptions propagate.
        try
        {
            return catalog.GetProduct(productId, null).Name;
        }
        catch (InvalidOperationException)
        {
            return $"#{productId}";
        }
    }
}

/// <summary>A stock appendix with its entries or drafted positions.</summary>
public sealed record StockAppendixDetails(
    int Id,
    int AppendixNo,
    string? Description,
    string? Draft,
    DateTimeOffset? CreatedAt,
    IReadOnlyList<StockLine> Entries,
    IReadOnlyList<StockLine> Drafted);

/// <summary>One stock line: an already recorded entry (SalesAmount defined) or a drafted position.</summary>
public sealed record StockLine(
    DateTimeOffset Date,
    string? Product,
    decimal Count,
    decimal CostPrice,
    decimal CostAmount,
    decimal? SalesAmount,
    string? Description);

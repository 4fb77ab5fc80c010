using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Counting;

/// <summary>
/// One sent working list (wire payload of <see cref="StockCountService.SendKind"/>): the counted lines of a draft,
/// who counted them and where.
/// </summary>
public sealed record CountBatch(
    Guid Id,
    int DraftId,
    string DraftName,
    int OrganizationalUnitId,
    string UserName,
    IReadOnlyList<CountLine> Lines)
{
    public StockDraftKind DraftKind { get; init; }
}

/// <summary>A counted line and how far it is from the stock on hand (counted − on hand).</summary>
public sealed record CountRegulation(CountLine Line, decimal Difference);

/*
 * Immutable records for stock drafts: items with counts, prices and serials, and display lines
 * with location, prices and serial numbers. Each line derives its stock movement and margin from
 * its own fields.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;
public sealed record StateOption(int State, string Name);

public sealed record StockDraftItem(
    int ProductId,
    int? VariantId,
    decimal Count,
    decimal? SalesPrice = null,
    IReadOnlyList<string>? SerialNumbers = null)
{
    public IReadOnlyList<int>? InstanceIds { get; init; }
}

/// <summary>A single line of a stock insertion draft, together with the chosen location.</summary>
public sealed record StockDraftLine(int Id, int AppendixNo, string Name, string? VariantName, string Identifier, string Location, decimal Count, bool IsImmutable)
{
    public DateTimeOffset? StockDate { get; init; }
    public decimal CostPrice { get; init; }
    public decimal SalesPrice { get; init; }
    public decimal? SalesPriceVatRate { get; init; }

    /// <summary>Whether the user has finished entering <see cref="Count"/>. Defaults to <c>true</c>.</summary>
    public bool IsCountConfirmed { get; init; } = true;
    public string? Supplier { get; init; }
    public required IReadOnlyList<DraftSerialNumber> SerialNumbers { get; init; }
    public decimal? StockCount { get; init; }

    public bool IsTransfer { get; init; }

    /// <summary>
    /// In settlement mode the movement is the counted amount minus current stock, with a missing
    /// StockCount treated as zero, so Count 8 and StockCount 5 give 3; otherwise it is Count
    /// itself.
    /// </summary>
    public decimal Movement(bool isSettlement) => isSettlement ? this.Count - this.StockCount.GetValueOrDefault() : this.Count;

    /// <summary>
    /// Strips VAT from SalesPrice, subtracts CostPrice and rounds to two decimals away from zero; a
    /// missing rate counts as 0%, so 125 at 25% with cost 60 gives 100 − 60 = 40.
    /// </summary>
    public decimal Db => Math.Round(this.SalesPrice / (Decimal.One + (this.SalesPriceVatRate.GetValueOrDefault() / 100)) - this.CostPrice, 2, MidpointRounding.AwayFromZero);
}

public sealed record DraftSerialNumber(int Id, string SerialNumber);

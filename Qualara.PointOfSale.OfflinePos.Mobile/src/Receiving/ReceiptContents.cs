using System.Collections.Generic;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary>
/// What a counting screen decided about one receipt, plus the local overlay of
/// sales prices and serial numbers the warehouse has typed but not yet sent.
/// </summary>
public sealed record ReceivingCount(
    IReadOnlyDictionary<int, decimal> Received,
    IReadOnlyList<ExtraLine> Extra)
{
    /// <summary>
    /// Sales prices typed locally per line, held until they are sent.
    /// </summary>
    public IReadOnlyDictionary<int, decimal> SalesPrices { get; init; }

    /// <summary>Decided serial numbers per line.</summary>
    public IReadOnlyDictionary<int, IReadOnlyList<string>> SerialNumbers { get; init; }

    /// <summary>
    /// Serial-number lines whose piece count is one receipt line.
    /// </summary>
    public IReadOnlyDictionary<int, ReceiptInstance> Instances { get; init; }
}

/// <summary>
/// A serial-number line that already has its receipt line.
/// </summary>
public sealed record ReceiptInstance(int Id, string DisplayName, string? Note = null);

/// <summary>
/// A line counted on the screen that the receipt does not have; Uuid tells such lines apart because
/// they have no receipt line id yet.
/// </summary>
public sealed record ExtraLine(
    Guid Uuid,
    int ProductId,
    int? VariantId,
    string Name,
    string Identifier,
    decimal Quantity);

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary>
/// Read model of a single line on a purchase delivery (receiving session).
/// </summary>
public sealed record ReceiptLine(
    int Id,
    int ProductId,
    int? VariantId,
    string? Name,
    string? Identifier,
    decimal? Quantity,
    decimal? Expected,
    decimal Price)
{
    public int? LocationId { get; init; }

    public string? LocationName { get; init; }

    public string? Remark { get; init; }

    public decimal? SalesPrice { get; init; }

    public bool NeedsSerialNumbers { get; init; }

    /// <summary>
    /// Null means no serial numbers are recorded; NeedsSerialNumbers says whether the line requires
    /// them.
    /// </summary>
    public IReadOnlyList<string>? SerialNumbers { get; init; }

    public bool NeedsInstance { get; init; }

    /// <summary>
    /// Null means no instance is linked; NeedsInstance says whether the line requires one.
    /// </summary>
    public int? InstanceId { get; init; }
}

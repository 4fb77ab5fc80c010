/*
 * Immutable records describing a change to one receipt: the constructor takes per-line quantity
 * changes and extra lines, while sales prices, serial numbers and instances are init-only lists
 * set separately.
 */
namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

public sealed record ReceiveChange(
    int ReceiptId,
    string Identifier,
    int OrganizationalUnitId,
    IReadOnlyList<LineQuantityChange> Lines,
    IReadOnlyList<ExtraLine> Extra)
{
    /// <summary>
    /// These three lists are outside the constructor, so each stays null unless an object
    /// initializer sets it.
    /// </summary>
    public IReadOnlyList<LineSalesPriceChange> SalesPrices { get; init; }

    public IReadOnlyList<LineSerialNumbers> SerialNumbers { get; init; }

    public IReadOnlyList<LineInstanceChange> Instances { get; init; }
}

public sealed record LineInstanceChange(int ItemId, int InstanceId, string DisplayName);

/// <summary>
/// Each record holds every serial number for one item id.
/// </summary>
public sealed record LineSerialNumbers(
    int ItemId,
    IReadOnlyList<string> SerialNumbers);

/*
 * Determines which fields of an order line differ between two versions, using a table that pairs
 * each field with a change predicate. Between runs every predicate and returns the set of fields
 * whose predicate fired. An empty set means the line is unchanged.
 */
namespace Qualara.PointOfSale.OfflinePos.Orders;

public static class OrderLineChanges
{
    /// <summary>
    /// Some checks are one-sided. Price and Location count only when the new version has a value,
    /// so clearing them is not a change. A null discount equals 0, and notes are compared after
    /// Blank. Cost price counts only when the new version is manual, and switching from automatic
    /// to manual counts even at the same price.
    /// </summary>
    private static readonly (OrderLineField Field, Func<OrderLineEdit, OrderLineEdit, bool> Changed)[] Fields =
    [
        (OrderLineField.Quantity, (before, after) => after.Quantity != before.Quantity),
        (OrderLineField.Price, (before, after) => after.Price is { } price && price != before.Price),
        (OrderLineField.ActionCode, (before, after) => after.ActionCodeId != before.ActionCodeId
            || after.CostInstanceId != before.CostInstanceId),
        (OrderLineField.ExemptVat, (before, after) => after.IsExemptVat != before.IsExemptVat),
        (OrderLineField.Discount, (before, after) => after.Discount.GetValueOrDefault(0) != before.Discount.GetValueOrDefault(0)),
        (OrderLineField.State, (before, after) => after.StateId != before.StateId),
        (OrderLineField.PublicNote, (before, after) => Blank(after.PublicNote) != Blank(before.PublicNote)),
        (OrderLineField.InternalNote, (before, after) => Blank(after.InternalNote) != Blank(before.InternalNote)),
        (OrderLineField.Location, (before, after) => after.LocationId is { } location && location != before.LocationId),
        (OrderLineField.Instance, (before, after) => after.InstanceId != before.InstanceId),
        (OrderLineField.CostPrice, (before, after) => after.IsCostPriceManual
            && (after.CostPrice != before.CostPrice || !before.IsCostPriceManual)),
        (OrderLineField.FixedPrice, (before, after) => after.FixedGroup != before.FixedGroup
            || after.FixedAsOneLine != before.FixedAsOneLine
            || after.FixedGroupText != before.FixedGroupText
            || after.FixedGroupQuantity != before.FixedGroupQuantity),
    ];

    public static IReadOnlySet<OrderLineField> Between(OrderLineEdit before, OrderLineEdit after)
        => Fields.Where(it => it.Changed(before, after)).Select(it => it.Field).ToHashSet();

    /// <summary>
    /// Example: "  note " becomes "note", and "   " becomes null.
    /// </summary>
    internal static string? Blank(string? text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();
}

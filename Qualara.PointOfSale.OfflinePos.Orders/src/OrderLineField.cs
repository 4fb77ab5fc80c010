namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>The parts of an order line that <see cref="OrderLineChanges"/> compares.</summary>
public enum OrderLineField
{
    Quantity,
    Price,
    ActionCode,
    ExemptVat,
    Discount,
    State,
    PublicNote,
    InternalNote,
    Location,
    Instance,
    CostPrice,
    FixedPrice
}

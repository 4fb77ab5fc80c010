namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>The kind of input an order type's own field takes.</summary>
public enum OrderFieldKind
{
    Text,
    Number,
    Integer,
    Boolean,
    Date,
    Memo,
    Options,
    Other
}

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>How a line discount's value is read; the numbers are the server's line discount types.</summary>
public enum LineDiscountKind
{
    NetPrice = 1,
    Percent = 2,
    Amount = 3,
}

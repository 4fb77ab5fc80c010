namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// What the value of a line discount button means; the register reads 1 as a net price,
/// 2 as a percent and 3 as an amount.
/// </summary>
public enum LineDiscountType
{
    NetPrice = 1,
    Percent = 2,
    Amount = 3,
}

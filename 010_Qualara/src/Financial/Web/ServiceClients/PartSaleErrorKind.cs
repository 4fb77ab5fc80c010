namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Kind of error while trying to sell a part by the given unique identifier
/// </summary>
public enum PartSaleErrorKind
{
    /// <summary>
    /// Instance already sold
    /// </summary>
    Sold = 1,

    /// <summary>
    /// Given property change exceeds remaining value
    /// </summary>
    ExceedsRemainingValue = 2,

    /// <summary>
    /// Instance given by the unique identifier not found
    /// </summary>
    InstanceNotFound = 3,

    /// <summary>
    /// Line/order already got assigned a product instance
    /// </summary>
    LineHasInstance = 4,

    /// <summary>
    /// Product has got instances to be used and therefore can't be specified directly
    /// </summary>
    StockNotUsed = 5,

    /// <summary>
    /// Property change is less than or equal to zero
    /// </summary>
    NotPositive = 6,
}

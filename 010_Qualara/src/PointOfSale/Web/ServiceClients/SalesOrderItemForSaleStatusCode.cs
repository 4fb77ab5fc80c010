namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary> 
/// Defines if the sales order item can be added to the point of sale or why cannot be added.
/// </summary>
public enum SalesOrderItemForSaleStatusCode
{
    /// <summary>
    /// Numbers skip 7, so a new code should not be assumed to follow 8 in sequence.
    /// </summary>
    MissingProductInstance = 1,

    HasContraAccountSettings = 2,
    PartiallyInvoiced = 3,
    PartiallyDispatched = 4,
    ProductInstancePurchase = 5,
    ExemptVat = 6,
    ZeroQuantity = 8,
}

/*
 * Gives the reaction to a boolean field: none, add products, or remove products.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderReactionOnBooleanFieldKind
{
    None = 1,
    AddProductsToSalesOrder = 2,
    RemoveProductsFromSalesOrder = 3,
}

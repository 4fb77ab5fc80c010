/*
 * Reaction to a boolean field change: an action kind with nullable add-products and
 * remove-products payloads.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderReactionOnBooleanFieldChange
    {
        public SalesOrderReactionOnBooleanFieldKind ActionKind { get; set; }

        public AddProductsToSalesOrder? AddProductsToSalesOrder { get; set; }

        public RemoveProductsFromSalesOrder? RemoveProductsFromSalesOrder { get; set; }
    }
}

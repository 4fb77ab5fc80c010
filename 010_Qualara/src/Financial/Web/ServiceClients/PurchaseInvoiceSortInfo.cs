/*
 * Sort property and direction for invoice lists; both are required, so every initializer must set
 * them.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api;

public class PurchaseInvoiceSortInfo {
    public required PurchaseInvoiceSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}

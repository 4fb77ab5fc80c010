/*
 * Sort property and direction for order lists; both are required in every initializer.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api;

public class PurchaseOrderSortInfo {
    public required PurchaseOrderSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}

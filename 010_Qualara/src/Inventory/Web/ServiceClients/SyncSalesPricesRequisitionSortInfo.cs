/*
 * Pairs a sort direction with the requisition property that sync sales-price requisitions are
 * ordered by.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class SyncSalesPricesRequisitionSortInfo
    {
        public SortDirection SortDirection { get; set; }
        public SyncSalesPricesRequisitionSortProperty SortProperty { get; set; }
    }
}

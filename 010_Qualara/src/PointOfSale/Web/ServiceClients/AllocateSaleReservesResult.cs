/*
 * Result of reserving stock for a sale: the inventory allocation result and a reservation code.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AllocateSaleReservesResult
    {
        public AllocateReservesResult AllocationResult { get; set; }
        public SaleReservationResultCode ResultCode { get; set; }
    }
}

/*
 * Result of the combined reserve and return-reserve allocation: the inventory allocation result
 * and a sale reservation code.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AllocateSaleReservesAndReturnReservesResult
    {
        public AllocateReservesAndReturnReservesResult AllocationResult { get; set; }
        public SaleReservationResultCode ResultCode { get; set; }
    }
}

/*
 * Groups a purchase delivery with its per-order-item preprocessing states.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class PurchaseDeliveryPreprocessState
    {
        public PurchaseDelivery PurchaseDelivery { get; set; }

        /// <summary>
        /// Starts as an empty list, so states can be appended directly.
        /// </summary>
        public IList<PurchaseOrderItemDeliveryPreprocessState> PurchaseOrderItemDeliveryPreprocessStates { get; set; } = new List<PurchaseOrderItemDeliveryPreprocessState>();
    }
}

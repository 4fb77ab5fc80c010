/*
 * Counted amount for one payment option by its names, without expected amount or difference.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SimplePaymentSummaryModel
    {
        public decimal CountedAmount { get; set; }

        public string PaymentOptionDisplayName { get; set; } = null!;

        public string PaymentOptionSystemName { get; set; } = null!;
    }
}

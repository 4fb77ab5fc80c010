/*
 * Per payment option settlement data: enabled flag, expected amount, and display and system names.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementPaymentOptionInfo
    {
        public decimal ExpectedAmount { get; set; }

        public bool IsEnabled { get; set; }

        public string PaymentOptionDisplayName { get; set; } = null!;

        public string PaymentOptionSystemName { get; set; } = null!;
    }
}

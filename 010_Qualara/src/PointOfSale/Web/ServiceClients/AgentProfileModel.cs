/*
 * Flat read model of an agent profile. It holds the cash register, the display name, a barcode
 * flag and the settings of each payment provider, grouped by name prefix.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileModel
    {
        public int AgentProfileId { get; set; }
        public CashRegister CashRegister { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Provider ids and fees are nullable, so null is a state distinct from zero. When unset,
        /// the booleans default to false and the strings to null.
        /// </summary>
        public PaymentsFlatpayApiKind? FlatpayApiKind { get; set; }
        public int? FlatpayCompanyId { get; set; }
        public string FlatpayTerminalSerialNumber { get; set; }
        public bool IsBarcodeRecievingAllowed { get; set; }
        public MobilePayPos MobilePayPos { get; set; }
        /// <summary>
        /// This POS id is a string here, while its settings update carries it as a nullable Guid,
        /// so values have to be converted between the two forms.
        /// </summary>
        public string MobilePayPosId { get; set; }
        public int? StripeAccountId { get; set; }
        public decimal? StripeAppFee { get; set; }
        public string StripeAppFeeAccountId { get; set; }
        public decimal? StripeAppFeeInPercentage { get; set; }
        public bool StripeIsSimulatorEnabled { get; set; }
        public bool StripeIsTapToPayEnabled { get; set; }
        public string StripeLocationId { get; set; }
        public string StripeTerminalId { get; set; }
        public string VippsMerchantCallbackQrGlobalId { get; set; }
        public int? VippsSalesUnitId { get; set; }
        public int? WorldlineIntegrationId { get; set; }
        public bool WorldlineIsApiVersion2Enabled { get; set; }
        public string WorldlineTerminalIpAddress { get; set; }
    }
}

/*
 * Holds template URLs as strings. Each property is read from a JSON key without the Url suffix.
 */
using Newtonsoft.Json;

namespace Qualara.EconomicClient.Models
{
    public class EconomicTemplates : EconomicEntity
    {
        /// <summary>
        /// Newtonsoft.Json maps the JSON key Invoice onto InvoiceUrl, so renaming the property
        /// leaves the wire name unchanged. The three properties below are mapped the same way.
        /// </summary>
        [JsonProperty(PropertyName="Invoice")]
        public string InvoiceUrl { get; set; }

        [JsonProperty(PropertyName="InvoiceLine")]
        public string InvoiceLineUrl { get; set; }

        [JsonProperty(PropertyName="FinanceVoucher")]
        public string FinanceVoucherUrl { get; set; }

        [JsonProperty(PropertyName="ManualCustomerInvoice")]
        public string ManualCustomerInvoiceUrl { get; set; }
    }
}

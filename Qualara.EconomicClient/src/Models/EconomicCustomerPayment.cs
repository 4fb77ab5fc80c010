/*
 * Journal entry for a customer payment; the constructor fixes EntryType to customerPayment, and
 * the invoice number maps to the JSON field CustomerInvoice.
 */
using Newtonsoft.Json;

namespace Qualara.EconomicClient.Models;

public class EconomicCustomerPayment : EconomicEntryBase
{
    public EconomicCustomerPayment()

        : base()
    {
        EntryType = EconomicEntryType.customerPayment;
    }

    public EconomicCustomerReference? Customer { get; set; }

    [JsonProperty("CustomerInvoice")]
    public int? CustomerInvoiceNumber { get; set; }
}

/*
 * A cash payment summary for one payment option, with items per cash type. Items starts as an
 * empty list, so it is not null after construction.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CashPaymentSummary Id={Id}")]
public class CashPaymentSummary
{
    public List<CashPaymentSummaryItem> Items { get; set; }
    public string? PaymentOptionDisplayName { get; set; }
    public string? PaymentOptionSystemName { get; set; }

    public CashPaymentSummary()
    {
        Items = new List<CashPaymentSummaryItem>();
    }
}

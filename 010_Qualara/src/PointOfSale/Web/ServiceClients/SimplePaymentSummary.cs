/*
 * Counted and expected amounts for one payment option plus a stored difference, named by display
 * and system names.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SimplePaymentSummary Id={Id}")]
public class SimplePaymentSummary
{
    public decimal CountedAmount { get; set; }

    public decimal Difference { get; set; }

    public decimal ExpectedAmount { get; set; }

    public string PaymentOptionDisplayName { get; set; } = null!;

    public string PaymentOptionSystemName { get; set; } = null!;
}

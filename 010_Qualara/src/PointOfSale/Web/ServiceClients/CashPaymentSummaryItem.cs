/*
 * One line of a cash payment summary: a cash kind and type, an integer count and a decimal value.
 * CashTypeDisplayName starts as null until set.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CashPaymentSummaryItem Id={Id}")]
public class CashPaymentSummaryItem
{
    public PosCashKind CashKind { get; set; }
    public string CashTypeDisplayName { get; set; } = null!;
    public int CashTypeId { get; set; }
    public int Quantity { get; set; }
    public decimal Value { get; set; }
}

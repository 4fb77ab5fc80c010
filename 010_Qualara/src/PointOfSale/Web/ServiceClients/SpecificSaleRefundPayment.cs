/*
 * A refund payment shaped like SpecificSalePayment: id, specific payment type and amount.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SpecificSaleRefundPayment Id={Id}")]
public class SpecificSaleRefundPayment
{
    public decimal Amount { get; set; }

    public int Id { get; set; }

    public SpecificPaymentType Type { get; set; }
}

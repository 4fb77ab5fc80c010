/*
 * One sale payment of a specific payment type: its id, type and amount.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SpecificSalePayment Id={Id}")]
public class SpecificSalePayment
{
    public decimal Amount { get; set; }

    public int Id { get; set; }

    public SpecificPaymentType Type { get; set; }
}

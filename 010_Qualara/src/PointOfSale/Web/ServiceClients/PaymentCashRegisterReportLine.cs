/*
 * A cash register report line for one payment type, holding the count of payments, the total
 * amount and a reference back to its report.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay ("PaymentCashRegisterReportLine Id={Id}")]
public class PaymentCashRegisterReportLine
{
    public int Id { get; set; }

    public int PaymentsCount { get; set; }

    public CashRegisterReportPaymentType PaymentType { get; set; }

    public CashRegisterReport Report { get; set; }

    public decimal TotalAmount { get; set; }
}

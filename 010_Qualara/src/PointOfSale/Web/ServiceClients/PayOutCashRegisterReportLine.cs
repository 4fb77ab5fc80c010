/*
 * Holds one pay-out line of a cash register report: a payout type with its payment count and its
 * decimal total amount.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("PayOutCashRegisterReportLine Id={Id}")]
public class PayOutCashRegisterReportLine
{
    public int Id { get; set; }

    public int PaymentsCount { get; set; }

    public CashRegisterReportPayOutType PayOutType { get; set; }

    public CashRegisterReport Report { get; set; } = null!;

    public decimal TotalAmount { get; set; }
}

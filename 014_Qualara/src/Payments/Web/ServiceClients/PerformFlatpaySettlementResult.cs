/*
 * Result of a Flatpay settlement, holding the receipt text set with default!.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class PerformFlatpaySettlementResult
{
    public string Receipt { get; set; } = default!;
}


/*
 * Carries a display text and a payment option system name for one pay-out type in a report.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterReportPayOutType
{
    public string? DisplayValue { get; set; }
    public string? PaymentOptionSystemName { get; set; }
}

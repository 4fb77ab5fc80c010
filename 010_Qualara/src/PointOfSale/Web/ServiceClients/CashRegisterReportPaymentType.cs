
/*
 * Describes one payment type in a cash register report: a kind, plus separate nullable fields for
 * regular and for specific payment details.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterReportPaymentType
{
    public CashRegisterPaymentKind PaymentKind { get; set; }
    public PaymentType? RegularPaymentKind { get; set; }
    public string? RegularPaymentOptionDisplayName { get; set; }
    public string? RegularPaymentOptionSystemName { get; set; }
    public SpecificPaymentType? SpecificPaymentKind { get; set; }
}

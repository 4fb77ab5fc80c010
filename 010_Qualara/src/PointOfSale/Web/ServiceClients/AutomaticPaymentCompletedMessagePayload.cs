/*
 * Carries an operation id and its AutomaticPaymentResult; unlike the card reader payloads, it
 * implements no push interfaces.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class AutomaticPaymentCompletedMessagePayload
{
    public string? OperationId { get; set; }
    public AutomaticPaymentResult Result { get; set; }
}

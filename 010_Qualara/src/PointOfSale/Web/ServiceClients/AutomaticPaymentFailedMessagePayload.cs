/*
 * Failure message for an automatic payment: an error text, the operation id and a
 * ShouldTryOfflineMode flag, all with no interfaces.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class AutomaticPaymentFailedMessagePayload
{
    public string? ErrorMessage { get; set; }
    public string? OperationId { get; set; }
    public bool ShouldTryOfflineMode { get; set; }
}

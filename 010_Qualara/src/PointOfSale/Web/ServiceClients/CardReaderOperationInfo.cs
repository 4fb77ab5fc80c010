/*
 * Describes a card reader operation: amount, authentication type, profile, security code,
 * operation id, and flags for offline mode and receipt printing.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class CardReaderOperationInfo
{
    public decimal Amount { get; set; }
    public CardReaderAuthenticationType AuthenticationType { get; set; }
    public bool IsOffline { get; set; }
    public bool IsReceiptPrintNeeded { get; set; }
    public string? OperationId { get; set; }
    public int ProfileId { get; set; }
    public string? SecurityCode { get; set; }
}

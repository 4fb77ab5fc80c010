/*
 * A card reader operation tied to a sale. It has the same amount, state, receipt and status
 * members as CardReaderOperation, plus the owning sale and the sale payment. The constructor
 * starts StatusEntries as an empty list. Owner is declared non-nullable but starts as null until
 * assigned, while OwnerId is a nullable int, so reading Owner before it is set gives null.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CardReaderSaleOperation Id={Id}")]
public class CardReaderSaleOperation
{
    public decimal Amount { get; set; }
    public CardReaderAuthenticationType AuthenticationType { get; set; }
    public string? CardIssuerName { get; set; }
    public DateTimeOffset CreatedAtUtc { get; set; }
    public int Id { get; set; }
    public string? Identifier { get; set; }
    public bool IsOfflinePaymentAfterErrorPossible { get; set; }
    public string? LogMessage { get; set; }
    public Sale Owner { get; set; } = null!;
    public int? OwnerId { get; set; }
    public RegularSalePayment? Payment { get; set; }
    public int? PaymentId { get; set; }
    /// <summary>
    /// PaymentOwnerId is an extra id beside PaymentId; the refund variant has no counterpart to it.
    /// </summary>
    public int? PaymentOwnerId { get; set; }
    public int ProfileId { get; set; }
    public string? Receipt { get; set; }
    public string? ResponseCode { get; set; }
    public string? SecurityCode { get; set; }
    public CardReaderOperationState State { get; set; }
    public List<CardReaderOperationStatusEntry> StatusEntries { get; set; }
    public bool TerminalReceiptWasPrinted { get; set; }

    public CardReaderSaleOperation()
    {
        StatusEntries = new List<CardReaderOperationStatusEntry>();
    }
}

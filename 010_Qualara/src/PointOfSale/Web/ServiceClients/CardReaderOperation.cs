/*
 * A card reader operation record holding the amount, authentication type, card issuer, state,
 * receipt text, codes and a log of status entries. The constructor starts StatusEntries as an
 * empty list, so code can add entries right after construction. CardReaderSaleOperation and
 * CardReaderSaleRefundOperation repeat these members and add links to an owner and a payment.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CardReaderOperation Id={Id}")]
public class CardReaderOperation
{
    public decimal Amount { get; set; }
    public CardReaderAuthenticationType AuthenticationType { get; set; }
    public string? CardIssuerName { get; set; }
    public DateTimeOffset CreatedAtUtc { get; set; }
    public int Id { get; set; }
    public string? Identifier { get; set; }
    public bool IsOfflinePaymentAfterErrorPossible { get; set; }
    public string? LogMessage { get; set; }
    public int ProfileId { get; set; }
    public string? Receipt { get; set; }
    public string? ResponseCode { get; set; }
    public string? SecurityCode { get; set; }
    public CardReaderOperationState State { get; set; }
    public List<CardReaderOperationStatusEntry> StatusEntries { get; set; }
    public bool TerminalReceiptWasPrinted { get; set; }

    public CardReaderOperation()
    {
        StatusEntries = new List<CardReaderOperationStatusEntry>();
    }
}

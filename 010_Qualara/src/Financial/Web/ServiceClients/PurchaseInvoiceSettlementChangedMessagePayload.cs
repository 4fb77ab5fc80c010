/*
 * Push message payload that carries only a required invoice id.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Push;

public class PurchaseInvoiceSettlementChangedMessagePayload : IPushMessagePayload {
   public required int PurchaseInvoiceId { get; set; }
}

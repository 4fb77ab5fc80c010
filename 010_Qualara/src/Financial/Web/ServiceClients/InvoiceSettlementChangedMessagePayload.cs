/*
 * Push message payload naming, by required id, the invoice whose settlement changed.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceSettlementChangedMessagePayload : IPushMessagePayload
{
    public required int InvoiceId { get; set; }
}

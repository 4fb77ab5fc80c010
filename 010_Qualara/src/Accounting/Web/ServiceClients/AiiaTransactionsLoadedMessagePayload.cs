/*
 * Push message payload naming the import draft for loaded Aiia transactions.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.Accounting.Web.ServiceClients;
public class AiiaTransactionsLoadedMessagePayload: IPushMessagePayload {
    public required int ImportDraftId { get; set; }
}

/*
 * Push message payload naming the import draft for queued Aiia transaction loading.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.Accounting.Web.ServiceClients;
public class AiiaTransactionsLoadingQueuedMessagePayload: IPushMessagePayload {
    public required int ImportDraftId { get; set; }
}

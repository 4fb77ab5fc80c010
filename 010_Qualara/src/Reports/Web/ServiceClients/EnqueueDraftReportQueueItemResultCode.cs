/*
 * Enqueued is the only success. Codes 2 to 4 are refusals: not a draft, item missing, or queue
 * full.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public enum EnqueueDraftReportQueueItemResultCode
{
    Enqueued = 1,

    NotDraft = 2,

    ReportQueueItemNotFound = 3,

    QueueMaxItemsReached = 4,
}

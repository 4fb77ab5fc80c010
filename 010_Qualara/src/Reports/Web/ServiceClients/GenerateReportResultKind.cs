/*
 * Two kinds name a created queue entry, either enqueued or draft. The other four name missing
 * parameters, a missing report or file, or a full queue.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public enum GenerateReportResultKind
{
    ReportEnqueued = 1,
    
    RequiredParamsNotProvided = 2,
    
    ReportNotFound = 3,
    
    QueueMaxItemsReached = 4,
    
    ReportFileNotFound = 5,
    
    DraftQueueItemCreated = 6
}

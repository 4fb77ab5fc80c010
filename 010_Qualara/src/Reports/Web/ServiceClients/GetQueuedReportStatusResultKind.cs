/*
 * Apart from Success, RetryWithDelay is the only kind that does not name a missing, failed or
 * unqueued item.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public enum GetQueuedReportStatusResultKind
{
    Success = 1,
    
    RetryWithDelay = 2,

    ReportQueueItemNotFound = 3,
    
    ReportNotFound = 4,
    
    ReportFileNotFound = 5,
    
    ReportGenerationFailed = 6,
    
    ReportNotEnqueued = 7
}

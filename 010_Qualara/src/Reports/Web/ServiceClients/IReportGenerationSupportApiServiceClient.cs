/*
 * A single synchronous call that repopulates the report generation queue from a command and
 * returns a Response-wrapped result.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Reports.Web.ServiceClients;

public interface IReportGenerationSupportApiServiceClient
{
    [MustUseReturnValue]
    Response<RepopulateReportGenerationQueueResult> RepopulateReportGenerationQueue(RepopulateReportGenerationQueueCommand command);
}

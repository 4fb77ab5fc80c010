/*
 * Adds an awaitable RepopulateReportGenerationQueueAsync to the inherited synchronous call, with
 * the same command type and result type.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Reports.Web.ServiceClients;

public interface IReportGenerationSupportApiServiceAsyncClient : IReportGenerationSupportApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<RepopulateReportGenerationQueueResult>> RepopulateReportGenerationQueueAsync(RepopulateReportGenerationQueueCommand command);
}

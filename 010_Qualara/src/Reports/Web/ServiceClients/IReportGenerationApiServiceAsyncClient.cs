/*
 * Awaitable twins of the synchronous report-generation client this interface extends, with the
 * same argument and result types inside each Task. Both fetch calls return an IStreamWithMetadata,
 * each from its own request type.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Reports.Web.ServiceClients;

public interface IReportGenerationApiServiceAsyncClient : IReportGenerationApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<EnqueueDraftReportQueueItemResult>> EnqueueDraftReportQueueItemAsync(EnqueueDraftReportQueueItemCommand command);

    /// <summary>
    /// Returns a result object, not report content. Among these members, only the
    /// GetGeneratedReport calls return content, as a stream.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GenerateReportResult>> GenerateReportAsync(GenerateReportCommand command);

    [MustUseReturnValue]
    Task<Response<IStreamWithMetadata>> GetGeneratedReportAsync(GetGeneratedReportRequest request);

    [MustUseReturnValue]
    Task<Response<IStreamWithMetadata>> GetGeneratedReportStreamAsync(GetGeneratedReportStreamRequest request);

    [MustUseReturnValue]
    Task<Response<GetQueuedReportStatusResult>> GetQueuedReportStatusAsync(GetQueuedReportStatusRequest request);

    [MustUseReturnValue]
    Task<Response<UploadGeneratedReportToMediaResult>> UploadGeneratedReportToMediaAsync(UploadGeneratedReportToMediaCommand command);
}

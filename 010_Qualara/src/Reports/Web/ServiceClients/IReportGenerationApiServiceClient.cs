/*
 * Synchronous report-generation calls covering the queue, status checks, output retrieval and
 * upload to media. Only the two GetGeneratedReport calls return content, as an
 * IStreamWithMetadata.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Reports.Web.ServiceClients;

public interface IReportGenerationApiServiceClient
{
    [MustUseReturnValue]
    Response<EnqueueDraftReportQueueItemResult> EnqueueDraftReportQueueItem(EnqueueDraftReportQueueItemCommand command);

    [MustUseReturnValue]
    Response<GenerateReportResult> GenerateReport(GenerateReportCommand command);

    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetGeneratedReport(GetGeneratedReportRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetGeneratedReportStream(GetGeneratedReportStreamRequest request);

    [MustUseReturnValue]
    Response<GetQueuedReportStatusResult> GetQueuedReportStatus(GetQueuedReportStatusRequest request);

    [MustUseReturnValue]
    Response<UploadGeneratedReportToMediaResult> UploadGeneratedReportToMedia(UploadGeneratedReportToMediaCommand command);
}

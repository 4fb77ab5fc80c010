/*
 * Wraps six report-generation operations of a remote service as HTTP calls through the inherited
 * sender: generating a report, enqueuing a draft, reading a generated report or its stream,
 * polling queue status and uploading a generated report to media. Each operation comes as a pair.
 * The awaitable method returns the sender's task as is, and the blocking method makes the same
 * call, logs any exception as a warning and rethrows it. Four pairs post a request and read a
 * Response envelope back; the two report-reading pairs use the sender's stream calls and yield the
 * body with its metadata.
 */
#region using

using System;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

#endregion

namespace Qualara.Reports.Web.ServiceClients
{
    // IReportGenerationApiServiceAsyncClient and IReportGenerationApiServiceClient: the public interfaces of 010 (same operations) are used; the internal copies that stood here are dropped.

    #region ReportGenerationApiServiceClient

    internal class ReportGenerationApiServiceClient : WebClient<IReportGenerationApiServiceAsyncClient>,
        IReportGenerationApiServiceAsyncClient, IReportGenerationApiServiceClient
    {
        public ReportGenerationApiServiceClient(WebClientConfiguration config, ILog<ReportGenerationApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this makes the base class's typed Service view and the class itself the same
        /// object.
        /// </summary>
        public override IReportGenerationApiServiceAsyncClient Service => this;

        /// <summary>
        /// There is no try/catch here, so a failure surfaces through the returned task to the
        /// awaiting caller and nothing is logged by this class.
        /// </summary>
        public Task<Response<GenerateReportResult>> GenerateReportAsync(GenerateReportCommand command) =>
            _httpSender.PostAsync<Response<GenerateReportResult>>(command, "reports", "reportGeneration", "generateReport");

        public Response<GenerateReportResult> GenerateReport(GenerateReportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<GenerateReportResult>>(command, "reports", "reportGeneration", "generateReport");
            }
            catch (Exception ex)
            {
                // ex.ToString() records type, message and stack trace, inner exceptions included;
                // the bare throw then keeps the original stack for the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<EnqueueDraftReportQueueItemResult>> EnqueueDraftReportQueueItemAsync(EnqueueDraftReportQueueItemCommand command) =>
            _httpSender.PostAsync<Response<EnqueueDraftReportQueueItemResult>>(command, "reports", "reportGeneration", "enqueueDraftReportQueueItem");

        public Response<EnqueueDraftReportQueueItemResult> EnqueueDraftReportQueueItem(EnqueueDraftReportQueueItemCommand command)
        {
            try
            {
                return _httpSender.Post<Response<EnqueueDraftReportQueueItemResult>>(command, "reports", "reportGeneration", "enqueueDraftReportQueueItem");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This uses GetStreamAsync rather than PostAsync, so no typed body is read; the Response
        /// wraps a stream plus metadata that this class never disposes, leaving that to whoever
        /// receives it.
        /// </summary>
        public Task<Response<IStreamWithMetadata>> GetGeneratedReportAsync(GetGeneratedReportRequest request) =>
            _httpSender.GetStreamAsync(request, "reports", "reportGeneration", "getGeneratedReport");

        public Response<IStreamWithMetadata> GetGeneratedReport(GetGeneratedReportRequest request)
        {
            try
            {
                return _httpSender.GetStream(request, "reports", "reportGeneration", "getGeneratedReport");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is the same stream call as GetGeneratedReportAsync but with its own request type
        /// and a distinct final route string, getGeneratedReportStream.
        /// </summary>
        public Task<Response<IStreamWithMetadata>> GetGeneratedReportStreamAsync(GetGeneratedReportStreamRequest request) =>
            _httpSender.GetStreamAsync(request, "reports", "reportGeneration", "getGeneratedReportStream");

        public Response<IStreamWithMetadata> GetGeneratedReportStream(GetGeneratedReportStreamRequest request)
        {
            try
            {
                return _httpSender.GetStream(request, "reports", "reportGeneration", "getGeneratedReportStream");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Queue status is read with a post, like the commands, and not with the stream call used
        /// for the report content.
        /// </summary>
        public Task<Response<GetQueuedReportStatusResult>> GetQueuedReportStatusAsync(GetQueuedReportStatusRequest request) =>
            _httpSender.PostAsync<Response<GetQueuedReportStatusResult>>(request, "reports", "reportGeneration", "getQueuedReportStatus");

        public Response<GetQueuedReportStatusResult> GetQueuedReportStatus(GetQueuedReportStatusRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetQueuedReportStatusResult>>(request, "reports", "reportGeneration", "getQueuedReportStatus");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<UploadGeneratedReportToMediaResult>> UploadGeneratedReportToMediaAsync(UploadGeneratedReportToMediaCommand command) =>
            _httpSender.PostAsync<Response<UploadGeneratedReportToMediaResult>>(command, "reports", "reportGeneration", "uploadGeneratedReportToMedia");

        public Response<UploadGeneratedReportToMediaResult> UploadGeneratedReportToMedia(UploadGeneratedReportToMediaCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UploadGeneratedReportToMediaResult>>(command, "reports", "reportGeneration", "uploadGeneratedReportToMedia");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    #endregion

}

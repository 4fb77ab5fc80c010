/*
 * Exposes one maintenance operation of a remote report-generation service, repopulating its
 * generation queue, as an HTTP post through the inherited sender. The awaitable form hands back
 * the sender's task unchanged, so failures reach the awaiting caller without being logged here.
 * The blocking form makes the identical post, logs any exception as a warning with its full text
 * and rethrows it unchanged.
 */
#region using

using System;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

#endregion

namespace Qualara.Reports.Web.ServiceClients
{
    // IReportGenerationSupportApiServiceAsyncClient and IReportGenerationSupportApiServiceClient: the public interfaces of 010 (same operations) are used; the internal copies that stood here are dropped.

    #region ReportGenerationSupportApiServiceClient

    internal class ReportGenerationSupportApiServiceClient : WebClient<IReportGenerationSupportApiServiceAsyncClient>,
        IReportGenerationSupportApiServiceAsyncClient, IReportGenerationSupportApiServiceClient
    {
        public ReportGenerationSupportApiServiceClient(WebClientConfiguration config,
            ILog<ReportGenerationSupportApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service points back at this instance, so the base class's typed view dispatches to the
        /// methods below.
        /// </summary>
        public override IReportGenerationSupportApiServiceAsyncClient Service => this;

        public Task<Response<RepopulateReportGenerationQueueResult>> RepopulateReportGenerationQueueAsync(
            RepopulateReportGenerationQueueCommand command) =>
            _httpSender.PostAsync<Response<RepopulateReportGenerationQueueResult>>(command, "reports",
                "reportGenerationSupport", "repopulateReportGenerationQueue");

        public Response<RepopulateReportGenerationQueueResult> RepopulateReportGenerationQueue(
            RepopulateReportGenerationQueueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RepopulateReportGenerationQueueResult>>(command, "reports",
                        "reportGenerationSupport", "repopulateReportGenerationQueue");
            }
            catch (Exception ex)
            {
                // Logging before the bare rethrow keeps a record of the failure even if the caller
                // swallows the exception.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    #endregion

}

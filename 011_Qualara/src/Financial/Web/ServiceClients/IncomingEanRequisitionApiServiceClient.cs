/*
 * Reaches the financial service's incoming EAN requisition operations over HTTP: fetching one
 * requisition, fetching a page, downloading a requisition's XML and processing one. Each operation
 * has a task-returning form and a blocking form, and both use one route of service name, area and
 * operation name. The reads and the process command are posted, and their replies are parsed into
 * typed Response wrappers. The XML comes back through the sender's stream calls as a stream with
 * metadata. Only the blocking forms log failures, as warnings, before rethrowing them.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
namespace Qualara.Financial.Web.ServiceClients
{
    internal class IncomingEanRequisitionApiServiceClient : WebClient<IIncomingEanRequisitionApiServiceAsyncClient>, IIncomingEanRequisitionApiServiceAsyncClient, IIncomingEanRequisitionApiServiceClient
    {
        /// <summary>
        /// Nothing is kept here; the arguments go to the base class, which provides _httpSender and
        /// _log.
        /// </summary>
        public IncomingEanRequisitionApiServiceClient(WebClientConfiguration config, ILog<IncomingEanRequisitionApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service hands out this instance, so async callers that go through the base class run the
        /// methods below.
        /// </summary>
        public override IIncomingEanRequisitionApiServiceAsyncClient Service => this;
        
        public System.Threading.Tasks.Task<Response<GetResult<IncomingEanRequisition>>> GetIncomingEanRequisitionAsync(GetIncomingEanRequisitionRequest request)
        {
            // The single requisition comes back wrapped in GetResult inside the Response.
            var t = _httpSender.PostAsync<Response<GetResult<IncomingEanRequisition>>>(request, "financial", "incomingEanRequisition", "getIncomingEanRequisition");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<GetResult<IncomingEanRequisition>> GetIncomingEanRequisition(GetIncomingEanRequisitionRequest request)
        {
            try
            {
                // This has the same route as GetIncomingEanRequisitionAsync, so renaming the
                // server operation means editing both strings.
                return _httpSender.Post<Response<GetResult<IncomingEanRequisition>>>(request, "financial", "incomingEanRequisition", "getIncomingEanRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<GetIncomingEanRequisitionsPageResult>> GetIncomingEanRequisitionsPageAsync(GetIncomingEanRequisitionsPageRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetIncomingEanRequisitionsPageResult>>(request, "financial", "incomingEanRequisition", "getIncomingEanRequisitionsPage");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<GetIncomingEanRequisitionsPageResult> GetIncomingEanRequisitionsPage(GetIncomingEanRequisitionsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetIncomingEanRequisitionsPageResult>>(request, "financial", "incomingEanRequisition", "getIncomingEanRequisitionsPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<Qualara.Core.Contract.Api.Streams.IStreamWithMetadata>> GetIncomingEanRequisitionXmlAsync(GetIncomingEanRequisitionXmlRequest request)
        {
            // Unlike the other operations, the XML is fetched with GetStreamAsync, which takes no
            // result type and yields IStreamWithMetadata, so the body is not parsed into an
            // object.
            var t = _httpSender.GetStreamAsync(request, "financial", "incomingEanRequisition", "getIncomingEanRequisitionXml");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<Qualara.Core.Contract.Api.Streams.IStreamWithMetadata> GetIncomingEanRequisitionXml(GetIncomingEanRequisitionXmlRequest request)
        {
            try
            {
                // This is the blocking stream call; if it throws, the exception is logged below
                // and rethrown, and nothing is returned.
                return _httpSender.GetStream(request, "financial", "incomingEanRequisition", "getIncomingEanRequisitionXml");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public System.Threading.Tasks.Task<Response<ProcessIncomingEanRequisitionResult>> ProcessIncomingEanRequisitionAsync(ProcessIncomingEanRequisitionCommand command)
        {
            // The process command is posted to processIncomingEanRequisition, and its outcome is
            // parsed into ProcessIncomingEanRequisitionResult.
            var t = _httpSender.PostAsync<Response<ProcessIncomingEanRequisitionResult>>(command, "financial", "incomingEanRequisition", "processIncomingEanRequisition");
            t.ConfigureAwait(continueOnCapturedContext: false);

            return t;
        }

        public Response<ProcessIncomingEanRequisitionResult> ProcessIncomingEanRequisition(ProcessIncomingEanRequisitionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ProcessIncomingEanRequisitionResult>>(command, "financial", "incomingEanRequisition", "processIncomingEanRequisition");
            }
            catch (System.Exception ex)
            {
                // Logging and then rethrowing leaves a record of the failure while the caller can
                // still handle it.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}

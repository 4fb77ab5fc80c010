/*
 * Maps the report operations of a remote service onto HTTP posts through the inherited sender:
 * creating, updating and deleting reports, fetching them and their descriptors, hot keys and
 * dynamic parameter options, and restoring the reporting-services structure. Every operation is a
 * pair: an awaitable method that returns the sender's task as is, and a blocking method that posts
 * the same object to the same three route strings, logs any exception as a warning and rethrows
 * it. The request or command object is the posted body, and the return type sets the shape the
 * reply is read into, in most cases a Response envelope around the result.
 */
#region using

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

#endregion

namespace Qualara.Reports.Web.ServiceClients
{
    // IReportApiServiceAsyncClient and IReportApiServiceClient: the public interfaces of 010 (same operations) are used; the internal copies that stood here are dropped.

    #region ReportApiServiceClient

    internal class ReportApiServiceClient : WebClient<IReportApiServiceAsyncClient>, IReportApiServiceAsyncClient,
        IReportApiServiceClient
    {
        /// <summary>
        /// Config, logger and sender all go straight to the base class. The class declares no state
        /// of its own, so the _httpSender and _log used below are inherited.
        /// </summary>
        public ReportApiServiceClient(WebClientConfiguration config, ILog<ReportApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this lets code that holds the base class's typed Service view call these
        /// methods directly.
        /// </summary>
        public override IReportApiServiceAsyncClient Service => this;

        /// <summary>
        /// The awaitable forms are expression-bodied with no catch, so any failure travels in the
        /// task and is not logged here.
        /// </summary>
        public Task<Response<CreateReportResult>> CreateReportAsync(CreateReportCommand command) =>
            _httpSender.PostAsync<Response<CreateReportResult>>(command, "reports", "report", "createReport");

        public Response<CreateReportResult> CreateReport(CreateReportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateReportResult>>(command, "reports", "report", "createReport");
            }
            catch (Exception ex)
            {
                // ex.ToString() logs the whole exception chain with stack traces, and throw
                // without an operand rethrows the same exception with its stack intact.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The reply type is a Response of DeleteResultCode, so the outcome of the delete comes
        /// back as a code inside the envelope rather than as a typed report result.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteReportAsync(DeleteReportCommand command) =>
            _httpSender.PostAsync<Response<DeleteResultCode>>(command, "reports", "report", "deleteReport");

        public Response<DeleteResultCode> DeleteReport(DeleteReportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "reports", "report", "deleteReport");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// With Unit as the result type, the envelope carries no data beyond itself.
        /// </summary>
        public Task<Response<Unit>> DeleteReportsBySystemNamesAsync(DeleteReportsBySystemNamesCommand command) =>
            _httpSender.PostAsync<Response<Unit>>(command, "reports", "report", "deleteReportsBySystemNames");

        /// <summary>
        /// The blocking form wraps the same post in the log-and-rethrow block; on failure it
        /// throws, so no value is returned at all.
        /// </summary>
        public Response<Unit> DeleteReportsBySystemNames(DeleteReportsBySystemNamesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "reports", "report", "deleteReportsBySystemNames");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The list comes back as IList&lt;Report&gt; inside the envelope, the same shape
        /// GetReportsByTag and GetReportsByTagName read.
        /// </summary>
        public Task<Response<IList<Report>>> GetAllReportsAsync(GetAllReportsRequest request) =>
            _httpSender.PostAsync<Response<IList<Report>>>(request, "reports", "report", "getAllReports");

        public Response<IList<Report>> GetAllReports(GetAllReportsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Report>>>(request, "reports", "report", "getAllReports");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Single-report lookups read a GetResult&lt;Report&gt;, the same shape
        /// GetReportBySystemName uses, rather than a bare Report.
        /// </summary>
        public Task<Response<GetResult<Report>>> GetReportAsync(GetReportRequest request) =>
            _httpSender.PostAsync<Response<GetResult<Report>>>(request, "reports", "report", "getReport");

        public Response<GetResult<Report>> GetReport(GetReportRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Report>>>(request, "reports", "report", "getReport");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<Report>>> GetReportBySystemNameAsync(GetReportBySystemNameRequest request) =>
            _httpSender.PostAsync<Response<GetResult<Report>>>(request, "reports", "report", "getReportBySystemName");

        /// <summary>
        /// This differs from GetReport only in its request type and its final route string,
        /// getReportBySystemName.
        /// </summary>
        public Response<GetResult<Report>> GetReportBySystemName(GetReportBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Report>>>(request, "reports", "report", "getReportBySystemName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each descriptor arrives as a KeyedResult keyed by int, so the result is a list of
        /// int-keyed descriptor entries.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, ReportDescriptor>>>> GetReportDescriptorsAsync(GetReportDescriptorsRequest request) =>
            _httpSender.PostAsync<Response<IList<KeyedResult<int, ReportDescriptor>>>>(request, "reports", "report", "getReportDescriptors");

        public Response<IList<KeyedResult<int, ReportDescriptor>>> GetReportDescriptors(GetReportDescriptorsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, ReportDescriptor>>>>(request, "reports", "report", "getReportDescriptors");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Hot keys come wrapped twice: a GetResult around a concrete List&lt;ReportHotKey&gt;,
        /// which itself sits inside the Response envelope.
        /// </summary>
        public Task<Response<GetResult<List<ReportHotKey>>>> GetReportHotKeysAsync(GetReportHotKeysRequest request) =>
            _httpSender.PostAsync<Response<GetResult<List<ReportHotKey>>>>(request, "reports", "report", "getReportHotKeys");

        public Response<GetResult<List<ReportHotKey>>> GetReportHotKeys(GetReportHotKeysRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<List<ReportHotKey>>>>(request, "reports", "report", "getReportHotKeys");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the IList results elsewhere, dynamic options are read into a concrete
        /// List&lt;DynamicOption&gt;.
        /// </summary>
        public Task<Response<List<DynamicOption>>> GetReportParameterDynamicOptionsAsync(GetReportParameterDynamicOptionsRequest request) =>
            _httpSender.PostAsync<Response<List<DynamicOption>>>(request, "reports", "report", "getReportParameterDynamicOptions");

        public Response<List<DynamicOption>> GetReportParameterDynamicOptions(GetReportParameterDynamicOptionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<DynamicOption>>>(request, "reports", "report", "getReportParameterDynamicOptions");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is the only operation in the class whose reply type is ResponseList&lt;Report&gt;
        /// instead of a Response&lt;T&gt;.
        /// </summary>
        public Task<ResponseList<Report>> GetReportsBySystemNamesAsync(GetReportsBySystemNamesRequest request) =>
            _httpSender.PostAsync<ResponseList<Report>>(request, "reports", "report", "getReportsBySystemNames");

        public ResponseList<Report> GetReportsBySystemNames(GetReportsBySystemNamesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<Report>>(request, "reports", "report", "getReportsBySystemNames");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<Report>>> GetReportsByTagAsync(GetReportsByTagRequest request) =>
            _httpSender.PostAsync<Response<IList<Report>>>(request, "reports", "report", "getReportsByTag");

        public Response<IList<Report>> GetReportsByTag(GetReportsByTagRequest request)
        {
            try
            {
                // The lookups by tag and by tag name differ here only in request type and final
                // route string.
                return _httpSender.Post<Response<IList<Report>>>(request, "reports", "report", "getReportsByTag");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<Report>>> GetReportsByTagNameAsync(GetReportsByTagNameRequest request) =>
            _httpSender.PostAsync<Response<IList<Report>>>(request, "reports", "report", "getReportsByTagName");

        public Response<IList<Report>> GetReportsByTagName(GetReportsByTagNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Report>>>(request, "reports", "report", "getReportsByTagName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The command is named for restoring, but the reply is read as
        /// InitReportingServicesStructureResult; both forms share that type and the
        /// restoreReportingServicesStructure route.
        /// </summary>
        public Task<Response<InitReportingServicesStructureResult>> RestoreReportingServicesStructureAsync(RestoreReportingServicesStructureCommand command) =>
            _httpSender.PostAsync<Response<InitReportingServicesStructureResult>>(command, "reports", "report", "restoreReportingServicesStructure");

        public Response<InitReportingServicesStructureResult> RestoreReportingServicesStructure(RestoreReportingServicesStructureCommand command)
        {
            try
            {
                return _httpSender.Post<Response<InitReportingServicesStructureResult>>(command, "reports", "report", "restoreReportingServicesStructure");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update mirrors create: the same route strings apart from the last, a command as body,
        /// and its own result type, UpdateReportResult.
        /// </summary>
        public Task<Response<UpdateReportResult>> UpdateReportAsync(UpdateReportCommand command) =>
            _httpSender.PostAsync<Response<UpdateReportResult>>(command, "reports", "report", "updateReport");

        public Response<UpdateReportResult> UpdateReport(UpdateReportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateReportResult>>(command, "reports", "report", "updateReport");
            }
            catch (Exception ex)
            {
                // This follows the same log-then-rethrow pattern as every blocking method here, so
                // each failure is logged once in this class and still reaches the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    #endregion

}

/*
 * Sends the reports module's logical-printer operations to a remote API over HTTP, with two
 * methods per operation. Each pair posts its command or request through the inherited IHttpSender
 * to the same three route segments: "reports", "logicalPrinter" and the operation name. Each pair
 * expects a typed Response or ResponseList back. The Async member hands back the sender's task
 * without awaiting it, while the blocking member calls Post, logs any exception as a warning and
 * rethrows it. The constructor passes configuration, logger and sender to the WebClient base,
 * whose _httpSender and _log fields every method here uses.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Reports.Web.ServiceClients
{
    // ***Api client implementations***
    // ********************************
    internal class LogicalPrinterApiServiceClient : WebClient<ILogicalPrinterApiServiceAsyncClient>,
        ILogicalPrinterApiServiceAsyncClient, 
        ILogicalPrinterApiServiceClient
    {
        /// <summary>
        /// Does nothing of its own: config, the typed logger and the sender all go to the WebClient
        /// base, which supplies the _log and _httpSender fields used by every method below.
        /// </summary>
        public LogicalPrinterApiServiceClient(WebClientConfiguration config, ILog<LogicalPrinterApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        /// <summary>
        /// Returns this same instance typed as the async client interface, so code that reaches the
        /// client through the base type's Service property calls the Async methods defined in this
        /// class.
        /// </summary>
        public override ILogicalPrinterApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns the sender's task as is, without awaiting it, so a failure surfaces to whoever
        /// awaits the task and this class does not log it; the route segments must match the
        /// blocking twin below.
        /// </summary>
        public Task<Response<int>> CreateLogicalPrinterAsync(CreateLogicalPrinterCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "reports", "logicalPrinter", "createLogicalPrinter");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<int> CreateLogicalPrinter(CreateLogicalPrinterCommand command)
        {
            try
            {
                // Blocking call to the same createLogicalPrinter route; the Response<int> from the
                // sender is returned without any inspection here.
                return _httpSender.Post<Response<int>>(command, "reports", "logicalPrinter", "createLogicalPrinter");
            }
            catch (System.Exception ex)
            {
                // ex.ToString() puts the exception type, message, inner exceptions and stack trace
                // into the warning, not just the message.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers see the failure as the sender raised it; logging never swallows an
                // error.
                throw;
            }
        }

        /// <summary>
        /// Posts to createSettingsForAllLogicalPrinters; as with the other Unit-typed operations,
        /// the caller gets a Response&lt;Unit&gt; and no other payload type.
        /// </summary>
        public Task<Response<Unit>> CreateSettingsForAllLogicalPrintersAsync(CreateSettingsForAllLogicalPrintersCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "reports", "logicalPrinter", "createSettingsForAllLogicalPrinters");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Same try, log and rethrow shape as CreateLogicalPrinter; only the route name and
        /// response type differ, and both must stay in step with the Async member above.
        /// </summary>
        public Response<Unit> CreateSettingsForAllLogicalPrinters(CreateSettingsForAllLogicalPrintersCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "reports", "logicalPrinter", "createSettingsForAllLogicalPrinters");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The outcome of a delete comes back as a DeleteResultCode inside the Response, which this
        /// client passes through without reading.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteLogicalPrinterAsync(DeleteLogicalPrinterCommand command)
        {
            var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "reports", "logicalPrinter", "deleteLogicalPrinter");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocking delete: an exception from the sender is logged and rethrown, while any result
        /// code inside the Response reaches the caller untouched.
        /// </summary>
        public Response<DeleteResultCode> DeleteLogicalPrinter(DeleteLogicalPrinterCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "reports", "logicalPrinter", "deleteLogicalPrinter");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads also go through PostAsync, like every other operation in this class, carrying the
        /// GetAllLogicalPrintersRequest object.
        /// </summary>
        public Task<Response<IList<LogicalPrinter>>> GetAllLogicalPrintersAsync(GetAllLogicalPrintersRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<LogicalPrinter>>>(request, "reports", "logicalPrinter", "getAllLogicalPrinters");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The list arrives as IList&lt;LogicalPrinter&gt; inside the Response; no copying or
        /// filtering happens here.
        /// </summary>
        public Response<IList<LogicalPrinter>> GetAllLogicalPrinters(GetAllLogicalPrintersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<LogicalPrinter>>>(request, "reports", "logicalPrinter", "getAllLogicalPrinters");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Single-item lookup wrapped in GetResult&lt;LogicalPrinter&gt;; the lookup by system name
        /// further down uses the same result type.
        /// </summary>
        public Task<Response<GetResult<LogicalPrinter>>> GetLogicalPrinterAsync(GetLogicalPrinterRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<LogicalPrinter>>>(request, "reports", "logicalPrinter", "getLogicalPrinter");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<LogicalPrinter>> GetLogicalPrinter(GetLogicalPrinterRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<LogicalPrinter>>>(request, "reports", "logicalPrinter", "getLogicalPrinter");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Targets getLogicalPrinterBySystemName but shares its response type with
        /// getLogicalPrinter, so callers can handle both lookups with one code path.
        /// </summary>
        public Task<Response<GetResult<LogicalPrinter>>> GetLogicalPrinterBySystemNameAsync(GetLogicalPrinterBySystemNameRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<LogicalPrinter>>>(request, "reports", "logicalPrinter", "getLogicalPrinterBySystemName");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<LogicalPrinter>> GetLogicalPrinterBySystemName(GetLogicalPrinterBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<LogicalPrinter>>>(request, "reports", "logicalPrinter", "getLogicalPrinterBySystemName");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paged listing: the request object goes out and a LogicalPrinterPageResult comes back
        /// inside a Response.
        /// </summary>
        public Task<Response<LogicalPrinterPageResult>> GetLogicalPrinterPageAsync(GetLogicalPrinterPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<LogicalPrinterPageResult>>(request, "reports", "logicalPrinter", "getLogicalPrinterPage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<LogicalPrinterPageResult> GetLogicalPrinterPage(GetLogicalPrinterPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<LogicalPrinterPageResult>>(request, "reports", "logicalPrinter", "getLogicalPrinterPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the rest of the class, this operation expects a ResponseList of KeyedResult
        /// entries keyed by string, so the generic argument to PostAsync departs from the
        /// Response&lt;T&gt; pattern; the blocking twin must use the same type.
        /// </summary>
        public Task<ResponseList<KeyedResult<string, LogicalPrinterPreferencesModel>>> GetLogicalPrintersPreferencesAsync(GetLogicalPrintersPreferencesRequest request)
        {
            var response = _httpSender.PostAsync<ResponseList<KeyedResult<string, LogicalPrinterPreferencesModel>>>(request, "reports", "logicalPrinter", "getLogicalPrintersPreferences");
            response.ConfigureAwait(false);
            return response;
        }

        public ResponseList<KeyedResult<string, LogicalPrinterPreferencesModel>> GetLogicalPrintersPreferences(GetLogicalPrintersPreferencesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<string, LogicalPrinterPreferencesModel>>>(request, "reports", "logicalPrinter", "getLogicalPrintersPreferences");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The uniqueness check comes back as a Response&lt;bool&gt;; the client only relays it and
        /// decides nothing itself.
        /// </summary>
        public Task<Response<bool>> IsLogicalPrinterSystemNameUniqueAsync(IsLogicalPrinterSystemNameUniqueRequest request)
        {
            var response = _httpSender.PostAsync<Response<bool>>(request, "reports", "logicalPrinter", "isLogicalPrinterSystemNameUnique");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<bool> IsLogicalPrinterSystemNameUnique(IsLogicalPrinterSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "reports", "logicalPrinter", "isLogicalPrinterSystemNameUnique");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update posts to updateLogicalPrinter and, like the settings operation, yields a
        /// Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<Unit>> UpdateLogicalPrinterAsync(UpdateLogicalPrinterCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "reports", "logicalPrinter", "updateLogicalPrinter");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Last blocking member, with the same log-and-rethrow handling; adding an operation means
        /// writing both halves with one shared route name.
        /// </summary>
        public Response<Unit> UpdateLogicalPrinter(UpdateLogicalPrinterCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "reports", "logicalPrinter", "updateLogicalPrinter");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}

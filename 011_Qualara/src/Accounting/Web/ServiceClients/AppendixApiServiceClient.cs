/*
 * Exposes seventeen appendix operations of the accounting service as HTTP POST calls, each in an
 * async form and a blocking form that post the same payload to the same route and expect the same
 * response type. Every call hands the request or command object and three route segments to the
 * sender inherited from the base class: accounting, appendix and an operation name. The blocking
 * forms log the full text of a failure at warning level and rethrow it. The async forms neither
 * catch nor log, so their failures surface to whoever calls or awaits them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One class implements both the async and the blocking interface, so a single instance serves
    /// callers of either; the base is typed on the async interface.
    /// </summary>
    internal class AppendixApiServiceClient : WebClient<IAppendixApiServiceAsyncClient>, IAppendixApiServiceAsyncClient, IAppendixApiServiceClient
    {
        /// <summary>
        /// All three dependencies go straight to the base, and the _httpSender and _log used below
        /// are the base's members rather than fields declared here.
        /// </summary>
        public AppendixApiServiceClient(WebClientConfiguration config, ILog<AppendixApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Returning this means the async view handed out through Service is this object, whose
        /// methods below do the posting.
        /// </summary>
        public override IAppendixApiServiceAsyncClient Service => this;

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// The last route segment and the generic response type must stay identical to those of the
        /// blocking twin below, so that both forms reach one endpoint and read one shape.
        /// </summary>
        public Task<Response<BookDraftEntriesResult>> BookDraftEntriesForAppendixAsync(BookDraftEntriesForAppendixCommand command)
        {
            // The task is returned without being awaited, so no async state machine is built here,
            // and an exception thrown while PostAsync itself runs reaches the caller at the call
            // rather than inside the task.
            var httpTask = _httpSender.PostAsync<Response<BookDraftEntriesResult>>(command, "accounting", "appendix", "bookDraftEntriesForAppendix");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        /// <summary>
        /// Returns only once the sender's Post has produced a response, or throws.
        /// </summary>
        public Response<BookDraftEntriesResult> BookDraftEntriesForAppendix(BookDraftEntriesForAppendixCommand command)
        {
            try { return _httpSender.Post<Response<BookDraftEntriesResult>>(command, "accounting", "appendix", "bookDraftEntriesForAppendix"); }
            catch (Exception ex)
            {
                // Logging ex.ToString() rather than ex.Message keeps the stack trace and any inner
                // exceptions in the warning.
                _log.Warn(ex.ToString());
                // A bare throw preserves the original stack trace, whereas throw ex would restart
                // it at this line.
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// The plural command type differs, but the result is the same BookDraftEntriesResult, so
        /// result handling is shared by the single and plural calls.
        /// </summary>
        public Task<Response<BookDraftEntriesResult>> BookDraftEntriesForAppendixesAsync(BookDraftEntriesForAppendixesCommand command)
        {
            var httpTask = _httpSender.PostAsync<Response<BookDraftEntriesResult>>(command, "accounting", "appendix", "bookDraftEntriesForAppendixes");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        /// <summary>
        /// The segments bookDraftEntriesForAppendix and bookDraftEntriesForAppendixes differ only
        /// in their ending, so keep them apart when copying a pair.
        /// </summary>
        public Response<BookDraftEntriesResult> BookDraftEntriesForAppendixes(BookDraftEntriesForAppendixesCommand command)
        {
            try { return _httpSender.Post<Response<BookDraftEntriesResult>>(command, "accounting", "appendix", "bookDraftEntriesForAppendixes"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// The outcome comes back as a ChangeAppendixNumberResultCode inside CommandResult, so
        /// callers read that code from the response body.
        /// </summary>
        public Task<Response<CommandResult<ChangeAppendixNumberResultCode>>> ChangeAppendixNumberAsync(ChangeAppendixNumberCommand command)
        {
            var httpTask = _httpSender.PostAsync<Response<CommandResult<ChangeAppendixNumberResultCode>>>(command, "accounting", "appendix", "changeAppendixNumber");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        /// <summary>
        /// Posts the same ChangeAppendixNumberCommand to the same changeAppendixNumber route as the
        /// async form above.
        /// </summary>
        public Response<CommandResult<ChangeAppendixNumberResultCode>> ChangeAppendixNumber(ChangeAppendixNumberCommand command)
        {
            try { return _httpSender.Post<Response<CommandResult<ChangeAppendixNumberResultCode>>>(command, "accounting", "appendix", "changeAppendixNumber"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// The argument is a request rather than a command, but it is still posted: every call in
        /// this class uses POST, reads included.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, bool>>>> CheckAppendixesAutomaticBookingFailedAsync(CheckAppendixesAutomaticBookingFailedRequest request)
        {
            // Each KeyedResult pairs an int key with a bool, and the list is passed back without
            // checking which keys are present.
            var httpTask = _httpSender.PostAsync<Response<IList<KeyedResult<int, bool>>>>(request, "accounting", "appendix", "checkAppendixesAutomaticBookingFailed");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        /// <summary>
        /// Any failure is logged and rethrown, so a caller sees no partial list from this method.
        /// </summary>
        public Response<IList<KeyedResult<int, bool>>> CheckAppendixesAutomaticBookingFailed(CheckAppendixesAutomaticBookingFailedRequest request)
        {
            try { return _httpSender.Post<Response<IList<KeyedResult<int, bool>>>>(request, "accounting", "appendix", "checkAppendixesAutomaticBookingFailed"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// The route prefix and the IList&lt;KeyedResult&lt;int, bool&gt;&gt; shape match the
        /// automatic-booking check, so a swapped last segment would still deserialize without
        /// error; only the segment tells the two apart.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, bool>>>> CheckAppendixesBookedAsync(CheckAppendixesBookedRequest request)
        {
            var httpTask = _httpSender.PostAsync<Response<IList<KeyedResult<int, bool>>>>(request, "accounting", "appendix", "checkAppendixesBooked");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<IList<KeyedResult<int, bool>>> CheckAppendixesBooked(CheckAppendixesBookedRequest request)
        {
            try { return _httpSender.Post<Response<IList<KeyedResult<int, bool>>>>(request, "accounting", "appendix", "checkAppendixesBooked"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// Returns a single bool instead of the keyed lists of the two checks above.
        /// </summary>
        public Task<Response<bool>> CheckAppendixExportedToEconomicAsync(CheckAppendixExportedToEconomicRequest request)
        {
            var httpTask = _httpSender.PostAsync<Response<bool>>(request, "accounting", "appendix", "checkAppendixExportedToEconomic");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<bool> CheckAppendixExportedToEconomic(CheckAppendixExportedToEconomicRequest request)
        {
            try { return _httpSender.Post<Response<bool>>(request, "accounting", "appendix", "checkAppendixExportedToEconomic"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// The answer arrives in a CheckAppendixHasFinancialEntriesResult object rather than a bare
        /// bool, so its fields carry it.
        /// </summary>
        public Task<Response<CheckAppendixHasFinancialEntriesResult>> CheckAppendixHasFinancialEntriesAsync(CheckAppendixHasFinancialEntriesRequest request)
        {
            var httpTask = _httpSender.PostAsync<Response<CheckAppendixHasFinancialEntriesResult>>(request, "accounting", "appendix", "checkAppendixHasFinancialEntries");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<CheckAppendixHasFinancialEntriesResult> CheckAppendixHasFinancialEntries(CheckAppendixHasFinancialEntriesRequest request)
        {
            try { return _httpSender.Post<Response<CheckAppendixHasFinancialEntriesResult>>(request, "accounting", "appendix", "checkAppendixHasFinancialEntries"); }
            catch (Exception ex)
            {
                // Callers get the same exception the sender raised, after it has been written to
                // the log.
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// Each call posts the command once, and nothing here detects repeated calls with an equal
        /// command.
        /// </summary>
        public Task<Response<CreateAppendixResult>> CreateNextAppendixForDraftAsync(CreateNextAppendixForDraftCommand command)
        {
            var httpTask = _httpSender.PostAsync<Response<CreateAppendixResult>>(command, "accounting", "appendix", "createNextAppendixForDraft");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<CreateAppendixResult> CreateNextAppendixForDraft(CreateNextAppendixForDraftCommand command)
        {
            try { return _httpSender.Post<Response<CreateAppendixResult>>(command, "accounting", "appendix", "createNextAppendixForDraft"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// This is the longest operation name in the class, and the string must read identically in
        /// both methods of the pair, letter case included.
        /// </summary>
        public Task<Response<ExportMediaItemAsAppendixAttachmentToEconomicResult>> ExportMediaItemAsAppendixAttachmentToEconomicAsync(ExportMediaItemAsAppendixAttachmentToEconomicCommand command)
        {
            var httpTask = _httpSender.PostAsync<Response<ExportMediaItemAsAppendixAttachmentToEconomicResult>>(command, "accounting", "appendix", "exportMediaItemAsAppendixAttachmentToEconomic");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        /// <summary>
        /// Posts the same command to the same route as the async form above and returns the same
        /// response type.
        /// </summary>
        public Response<ExportMediaItemAsAppendixAttachmentToEconomicResult> ExportMediaItemAsAppendixAttachmentToEconomic(ExportMediaItemAsAppendixAttachmentToEconomicCommand command)
        {
            try { return _httpSender.Post<Response<ExportMediaItemAsAppendixAttachmentToEconomicResult>>(command, "accounting", "appendix", "exportMediaItemAsAppendixAttachmentToEconomic"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// GetResult&lt;Appendix&gt; wraps the appendix, and GetAppendixByNumber shares this
        /// response type, differing only in its request type and last segment.
        /// </summary>
        public Task<Response<GetResult<Appendix>>> GetAppendixAsync(GetAppendixRequest request)
        {
            var httpTask = _httpSender.PostAsync<Response<GetResult<Appendix>>>(request, "accounting", "appendix", "getAppendix");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<GetResult<Appendix>> GetAppendix(GetAppendixRequest request)
        {
            try { return _httpSender.Post<Response<GetResult<Appendix>>>(request, "accounting", "appendix", "getAppendix"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// Looks the appendix up by its number instead of by the key used in getAppendix, yet
        /// returns the same GetResult&lt;Appendix&gt;.
        /// </summary>
        public Task<Response<GetResult<Appendix>>> GetAppendixByNumberAsync(GetAppendixByNumberRequest request)
        {
            var httpTask = _httpSender.PostAsync<Response<GetResult<Appendix>>>(request, "accounting", "appendix", "getAppendixByNumber");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<GetResult<Appendix>> GetAppendixByNumber(GetAppendixByNumberRequest request)
        {
            try { return _httpSender.Post<Response<GetResult<Appendix>>>(request, "accounting", "appendix", "getAppendixByNumber"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// Paging values, if any, travel inside the request object given to the sender, as with
        /// every other call here; this class builds no query string.
        /// </summary>
        public Task<Response<AppendixPageResult>> GetAppendixPageAsync(GetAppendixPageRequest request)
        {
            var httpTask = _httpSender.PostAsync<Response<AppendixPageResult>>(request, "accounting", "appendix", "getAppendixPage");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<AppendixPageResult> GetAppendixPage(GetAppendixPageRequest request)
        {
            try { return _httpSender.Post<Response<AppendixPageResult>>(request, "accounting", "appendix", "getAppendixPage"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// The sum comes back inside GetAppendixSumAmountResult, and no arithmetic happens on this
        /// side.
        /// </summary>
        public Task<Response<GetAppendixSumAmountResult>> GetAppendixSumAmountAsync(GetAppendixSumAmountRequest request)
        {
            var httpTask = _httpSender.PostAsync<Response<GetAppendixSumAmountResult>>(request, "accounting", "appendix", "getAppendixSumAmount");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<GetAppendixSumAmountResult> GetAppendixSumAmount(GetAppendixSumAmountRequest request)
        {
            try { return _httpSender.Post<Response<GetAppendixSumAmountResult>>(request, "accounting", "appendix", "getAppendixSumAmount"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// Returns a concrete List rather than the IList of the check methods, so both methods of
        /// this pair keep List to match their interfaces.
        /// </summary>
        public Task<Response<List<KeyedResult<int, AppendixAttachmentInfo>>>> GetFirstPdfAttachmentInfosByAppendixNumbersAsync(GetFirstPdfAttachmentInfosByAppendixNumbersRequest request)
        {
            var httpTask = _httpSender.PostAsync<Response<List<KeyedResult<int, AppendixAttachmentInfo>>>>(request, "accounting", "appendix", "getFirstPdfAttachmentInfosByAppendixNumbers");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        /// <summary>
        /// Keeps List, the same type as the async form, so callers of either form get the same list
        /// type.
        /// </summary>
        public Response<List<KeyedResult<int, AppendixAttachmentInfo>>> GetFirstPdfAttachmentInfosByAppendixNumbers(GetFirstPdfAttachmentInfosByAppendixNumbersRequest request)
        {
            try { return _httpSender.Post<Response<List<KeyedResult<int, AppendixAttachmentInfo>>>>(request, "accounting", "appendix", "getFirstPdfAttachmentInfosByAppendixNumbers"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// The result type is named for a generic entity while the command and route are specific
        /// to appendixes.
        /// </summary>
        public Task<Response<LinkIncomingEmailToEntityResult>> LinkIncomingEmailToAppendixAsync(LinkIncomingEmailToAppendixCommand command)
        {
            var httpTask = _httpSender.PostAsync<Response<LinkIncomingEmailToEntityResult>>(command, "accounting", "appendix", "linkIncomingEmailToAppendix");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<LinkIncomingEmailToEntityResult> LinkIncomingEmailToAppendix(LinkIncomingEmailToAppendixCommand command)
        {
            try { return _httpSender.Post<Response<LinkIncomingEmailToEntityResult>>(command, "accounting", "appendix", "linkIncomingEmailToAppendix"); }
            catch (Exception ex)
            {
                // The warning is written before the rethrow, so it appears even if a caller
                // swallows the exception.
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// A Unit response reports completion only, with no payload, and the fully qualified name
        /// ties it to the Unit in Qualara.Core.Contract.Api.Response.Result.
        /// </summary>
        public Task<Response<Core.Contract.Api.Response.Result.Unit>> NotifyAppendixSourcesAttachmentsChangedAsync(NotifyAppendixSourcesAttachmentsChangedCommand command)
        {
            var httpTask = _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "accounting", "appendix", "notifyAppendixSourcesAttachmentsChanged");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<Core.Contract.Api.Response.Result.Unit> NotifyAppendixSourcesAttachmentsChanged(NotifyAppendixSourcesAttachmentsChangedCommand command)
        {
            try { return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "accounting", "appendix", "notifyAppendixSourcesAttachmentsChanged"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion

        #region IAppendixApiServiceAsyncClient (Api)

        /// <summary>
        /// Like the notify call, it returns only a Unit response, so success means the response
        /// came back without an exception.
        /// </summary>
        public Task<Response<Core.Contract.Api.Response.Result.Unit>> StartAppendixSettlementAtBookingAsync(StartAppendixSettlementAtBookingCommand command)
        {
            var httpTask = _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "accounting", "appendix", "startAppendixSettlementAtBooking");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAppendixApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        /// <summary>
        /// The blocking form of the settlement start posts to the same
        /// startAppendixSettlementAtBooking route and logs then rethrows on failure.
        /// </summary>
        public Response<Core.Contract.Api.Response.Result.Unit> StartAppendixSettlementAtBooking(StartAppendixSettlementAtBookingCommand command)
        {
            try { return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "accounting", "appendix", "startAppendixSettlementAtBooking"); }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion
    }
}

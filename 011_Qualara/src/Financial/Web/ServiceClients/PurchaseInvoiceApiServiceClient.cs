/*
 * Exposes the purchase-invoice operations of a remote financial API as typed C# calls, each of
 * which forwards its command or request object through the injected HTTP sender as a POST and
 * returns the Response wrapper typed for that operation. Every operation comes as a pair. The
 * Async form hands back the sender's task as it is, while the blocking form calls the sender's
 * synchronous Post inside a try/catch that writes the exception text as a warning through the
 * inherited log and then rethrows. The class declares no fields and keeps no state, so it imposes
 * no call order. Each call passes the fixed strings "financial" and "purchaseInvoice" plus an
 * operation string that is the method name, without the Async suffix, in camel case.
 */
using System;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Implements the asynchronous and the blocking client interfaces on one object, and closes the
    /// generic WebClient base over the asynchronous interface. This lets the Service property below
    /// hand out this same instance typed as that interface.
    /// </summary>
    internal class PurchaseInvoiceApiServiceClient : Core.Contract.WebClient.WebClient<IPurchaseInvoiceApiServiceAsyncClient>, IPurchaseInvoiceApiServiceAsyncClient, IPurchaseInvoiceApiServiceClient
    {
        /// <summary>
        /// Does nothing beyond forwarding the configuration, the logger typed to this class and the
        /// HTTP sender to the base. The _log and _httpSender members used by every operation below
        /// come from that base, since this class declares none of its own.
        /// </summary>
        public PurchaseInvoiceApiServiceClient(WebClientConfiguration config, ILog<PurchaseInvoiceApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this object rather than a separate proxy, so anything reached through Service
        /// uses the same sender and log, and the getter allocates nothing per call.
        /// </summary>
        public override IPurchaseInvoiceApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// Posts the command under the operation string addPurchaseInvoiceItemToStock and returns
        /// the sender's task unchanged. Because no try/catch wraps the call, a failure reaches the
        /// caller when the task is awaited, or at once if PostAsync throws before returning a task,
        /// and nothing is logged in this method. With Unit as the result type, the caller gets the
        /// Response wrapper with no operation-specific value.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> AddPurchaseInvoiceItemToStockAsync(AddPurchaseInvoiceItemToStockCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "addPurchaseInvoiceItemToStock");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking counterpart: the calling thread waits inside Post until the call finishes. Any
        /// exception Post throws is first written as a warning and then passed on to the caller
        /// unchanged.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> AddPurchaseInvoiceItemToStock(AddPurchaseInvoiceItemToStockCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "addPurchaseInvoiceItemToStock");
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type, message, stack trace and any inner
                // exceptions, so the warning carries more than ex.Message would.
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace; throw ex would reset it to this
                // method and hide where inside the sender the failure began.
                throw;
            }
        }

        /// <summary>
        /// Whole-invoice form of the item operation above, posting AddPurchaseInvoiceToStockCommand
        /// to addPurchaseInvoiceToStock. No cancellation token is passed, so timeout and
        /// cancellation behaviour is whatever PostAsync gives the task.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> AddPurchaseInvoiceToStockAsync(AddPurchaseInvoiceToStockCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "addPurchaseInvoiceToStock");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// The operation string must stay identical to the one in the async form, or the two entry
        /// points would reach different server operations.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> AddPurchaseInvoiceToStock(AddPurchaseInvoiceToStockCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "addPurchaseInvoiceToStock");
            }
            catch (Exception ex)
            {
                // Warnings from every operation go through the one
                // ILog<PurchaseInvoiceApiServiceClient>, so log entries differ only in the
                // exception text and stack trace.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts BookPurchaseInvoiceCommand to bookPurchaseInvoice and types the reply as
        /// PurchaseInvoiceBookResult. This is a different type from the PurchaseInvoicesBookResult
        /// used by the batch operation that follows.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<PurchaseInvoiceBookResult>> BookPurchaseInvoiceAsync(BookPurchaseInvoiceCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<PurchaseInvoiceBookResult>>(command, "financial", "purchaseInvoice", "bookPurchaseInvoice");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking booking call. If Post throws, the caller receives the same exception object
        /// after it has been logged, so a caller that also logs it records the failure twice.
        /// </summary>
        public Core.Contract.Api.Response.Response<PurchaseInvoiceBookResult> BookPurchaseInvoice(BookPurchaseInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<PurchaseInvoiceBookResult>>(command, "financial", "purchaseInvoice", "bookPurchaseInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Batch form: one POST to bookPurchaseInvoices carries the whole
        /// BookPurchaseInvoicesCommand, so each call makes a single HTTP request however much the
        /// command holds.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<PurchaseInvoicesBookResult>> BookPurchaseInvoicesAsync(BookPurchaseInvoicesCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<PurchaseInvoicesBookResult>>(command, "financial", "purchaseInvoice", "bookPurchaseInvoices");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// When Post throws, the exception propagates for the whole call and no
        /// PurchaseInvoicesBookResult is returned to the caller.
        /// </summary>
        public Core.Contract.Api.Response.Response<PurchaseInvoicesBookResult> BookPurchaseInvoices(BookPurchaseInvoicesCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<PurchaseInvoicesBookResult>>(command, "financial", "purchaseInvoice", "bookPurchaseInvoices");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sent as POST like every other call here, even though it takes a request rather than a
        /// command. The reply is a RelatedOutgoingPaymentsCheckResult inside the usual Response
        /// envelope.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<RelatedOutgoingPaymentsCheckResult>> CheckPurchaseInvoiceHasRelatedOutgoingPaymentsAsync(CheckPurchaseInvoiceHasRelatedOutgoingPaymentsRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<RelatedOutgoingPaymentsCheckResult>>(request, "financial", "purchaseInvoice", "checkPurchaseInvoiceHasRelatedOutgoingPayments");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous form of the related-outgoing-payments check, using the same operation string
        /// and reply type as the async form.
        /// </summary>
        public Core.Contract.Api.Response.Response<RelatedOutgoingPaymentsCheckResult> CheckPurchaseInvoiceHasRelatedOutgoingPayments(CheckPurchaseInvoiceHasRelatedOutgoingPaymentsRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<RelatedOutgoingPaymentsCheckResult>>(request, "financial", "purchaseInvoice", "checkPurchaseInvoiceHasRelatedOutgoingPayments");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts CopyPurchaseInvoiceCommand to copyPurchaseInvoice. The CopyPurchaseInvoiceResult
        /// arrives inside Response, so callers read it out of the wrapper rather than receiving it
        /// directly.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<CopyPurchaseInvoiceResult>> CopyPurchaseInvoiceAsync(CopyPurchaseInvoiceCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<CopyPurchaseInvoiceResult>>(command, "financial", "purchaseInvoice", "copyPurchaseInvoice");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking copy call, with the same log-then-rethrow handling on failure.
        /// </summary>
        public Core.Contract.Api.Response.Response<CopyPurchaseInvoiceResult> CopyPurchaseInvoice(CopyPurchaseInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<CopyPurchaseInvoiceResult>>(command, "financial", "purchaseInvoice", "copyPurchaseInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts CreatePurchaseInvoiceCommand to createPurchaseInvoice, and its reply type,
        /// CreatePurchaseInvoiceResult, is specific to this operation.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<CreatePurchaseInvoiceResult>> CreatePurchaseInvoiceAsync(CreatePurchaseInvoiceCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<CreatePurchaseInvoiceResult>>(command, "financial", "purchaseInvoice", "createPurchaseInvoice");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous creation. The thread is held for the full round trip, which matters if this
        /// is called from a thread that must stay responsive.
        /// </summary>
        public Core.Contract.Api.Response.Response<CreatePurchaseInvoiceResult> CreatePurchaseInvoice(CreatePurchaseInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<CreatePurchaseInvoiceResult>>(command, "financial", "purchaseInvoice", "createPurchaseInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Credit-note creation has its own command and result types, so it does not reuse the
        /// CreatePurchaseInvoice types even though it uses the same route strings apart from the
        /// operation name.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<CreatePurchaseInvoiceCreditNoteResult>> CreatePurchaseInvoiceCreditNoteAsync(CreatePurchaseInvoiceCreditNoteCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<CreatePurchaseInvoiceCreditNoteResult>>(command, "financial", "purchaseInvoice", "createPurchaseInvoiceCreditNote");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking credit-note call. Exceptions are logged as warnings here and then rethrown to
        /// the caller.
        /// </summary>
        public Core.Contract.Api.Response.Response<CreatePurchaseInvoiceCreditNoteResult> CreatePurchaseInvoiceCreditNote(CreatePurchaseInvoiceCreditNoteCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<CreatePurchaseInvoiceCreditNoteResult>>(command, "financial", "purchaseInvoice", "createPurchaseInvoiceCreditNote");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts DiscardPurchaseInvoiceCommand to discardPurchaseInvoice. The Unit result means the
        /// Response carries no payload of its own.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> DiscardPurchaseInvoiceAsync(DiscardPurchaseInvoiceCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "discardPurchaseInvoice");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous discard, with the same Unit-typed reply as the async form.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> DiscardPurchaseInvoice(DiscardPurchaseInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "discardPurchaseInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The reply wraps a DateTimeOffset, which keeps the UTC offset alongside the date and
        /// time. Comparing it with local DateTime values therefore needs an explicit conversion.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<DateTimeOffset>> GetDefaultPurchaseInvoicePaymentDateAsync(GetDefaultPurchaseInvoicePaymentDateRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<DateTimeOffset>>(request, "financial", "purchaseInvoice", "getDefaultPurchaseInvoicePaymentDate");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking lookup of the default payment date for the given request.
        /// </summary>
        public Core.Contract.Api.Response.Response<DateTimeOffset> GetDefaultPurchaseInvoicePaymentDate(GetDefaultPurchaseInvoicePaymentDateRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<DateTimeOffset>>(request, "financial", "purchaseInvoice", "getDefaultPurchaseInvoicePaymentDate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns GetResult&lt;PurchaseInvoice&gt;. This is the same reply type as
        /// GetPurchaseInvoiceByIdentifierAsync, so both lookups can feed the same handling code.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<GetResult<PurchaseInvoice>>> GetPurchaseInvoiceAsync(GetPurchaseInvoiceRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoice");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous single-invoice fetch, routed to getPurchaseInvoice.
        /// </summary>
        public Core.Contract.Api.Response.Response<GetResult<PurchaseInvoice>> GetPurchaseInvoice(GetPurchaseInvoiceRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts to getPurchaseInvoiceAuditLogs and returns a GetAuditLogPageResult, a page type
        /// rather than a list, so the paging parameters travel inside the request object.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<GetAuditLogPageResult>> GetPurchaseInvoiceAuditLogsAsync(GetPurchaseInvoiceAuditLogsRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetAuditLogPageResult>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceAuditLogs");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking audit-log page fetch; a thrown exception is logged and rethrown before any page
        /// is returned.
        /// </summary>
        public Core.Contract.Api.Response.Response<GetAuditLogPageResult> GetPurchaseInvoiceAuditLogs(GetPurchaseInvoiceAuditLogsRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<GetAuditLogPageResult>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceAuditLogs");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same reply type as GetPurchaseInvoiceAsync, but it takes
        /// GetPurchaseInvoiceByIdentifierRequest and posts to getPurchaseInvoiceByIdentifier.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<GetResult<PurchaseInvoice>>> GetPurchaseInvoiceByIdentifierAsync(GetPurchaseInvoiceByIdentifierRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceByIdentifier");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous identifier lookup.
        /// </summary>
        public Core.Contract.Api.Response.Response<GetResult<PurchaseInvoice>> GetPurchaseInvoiceByIdentifier(GetPurchaseInvoiceByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceByIdentifier");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reply is a list of KeyedResult&lt;int, string&gt;, pairing an int key with a string
        /// value for each entry.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<KeyedResult<int, string>>>> GetPurchaseInvoiceIdentifiersAsync(GetPurchaseInvoiceIdentifiersRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<KeyedResult<int, string>>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceIdentifiers");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of the identifier list call; the list comes back inside the Response
        /// wrapper, not bare.
        /// </summary>
        public Core.Contract.Api.Response.Response<IList<KeyedResult<int, string>>> GetPurchaseInvoiceIdentifiers(GetPurchaseInvoiceIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<KeyedResult<int, string>>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceIdentifiers");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is the only reply here typed as the concrete List&lt;int&gt; rather than IList, so
        /// callers get List methods such as AddRange directly.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<List<int>>> GetPurchaseInvoiceIdsReadyForPaymentAsync(GetPurchaseInvoiceIdsReadyForPaymentRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<List<int>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceIdsReadyForPayment");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous fetch of the int id list from getPurchaseInvoiceIdsReadyForPayment.
        /// </summary>
        public Core.Contract.Api.Response.Response<List<int>> GetPurchaseInvoiceIdsReadyForPayment(GetPurchaseInvoiceIdsReadyForPaymentRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<List<int>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceIdsReadyForPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reply is an IList of PurchaseProductInstanceDraft objects, posted to
        /// getPurchaseInvoiceItemInstanceDrafts.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<PurchaseProductInstanceDraft>>> GetPurchaseInvoiceItemInstanceDraftsAsync(GetPurchaseInvoiceItemInstanceDraftsRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<PurchaseProductInstanceDraft>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceItemInstanceDrafts");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of the instance-draft query.
        /// </summary>
        public Core.Contract.Api.Response.Response<IList<PurchaseProductInstanceDraft>> GetPurchaseInvoiceItemInstanceDrafts(GetPurchaseInvoiceItemInstanceDraftsRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<PurchaseProductInstanceDraft>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceItemInstanceDrafts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns PurchaseInvoiceItemPageResult, the item-level page type, which is separate from
        /// the invoice-level GetPurchaseInvoicesPageResult further down.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<PurchaseInvoiceItemPageResult>> GetPurchaseInvoiceItemPageAsync(GetPurchaseInvoiceItemPageRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<PurchaseInvoiceItemPageResult>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceItemPage");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous item page fetch from getPurchaseInvoiceItemPage.
        /// </summary>
        public Core.Contract.Api.Response.Response<PurchaseInvoiceItemPageResult> GetPurchaseInvoiceItemPage(GetPurchaseInvoiceItemPageRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<PurchaseInvoiceItemPageResult>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceItemPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Wraps PurchaseInvoicePreprocessState in GetResult, the same wrapper that the
        /// single-invoice lookups use.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<GetResult<PurchaseInvoicePreprocessState>>> GetPurchaseInvoicePreprocessStateAsync(GetPurchaseInvoicePreprocessStateRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<PurchaseInvoicePreprocessState>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicePreprocessState");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking preprocess-state query.
        /// </summary>
        public Core.Contract.Api.Response.Response<GetResult<PurchaseInvoicePreprocessState>> GetPurchaseInvoicePreprocessState(GetPurchaseInvoicePreprocessStateRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<PurchaseInvoicePreprocessState>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicePreprocessState");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Batch lookup whose entries are keyed by string, KeyedResult&lt;string,
        /// PurchaseInvoice&gt;, so each returned invoice is paired with a string key.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<KeyedResult<string, PurchaseInvoice>>>> GetPurchaseInvoicesByIdentifiersAsync(GetPurchaseInvoicesByIdentifiersRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<KeyedResult<string, PurchaseInvoice>>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesByIdentifiers");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous form of the string-keyed batch lookup.
        /// </summary>
        public Core.Contract.Api.Response.Response<IList<KeyedResult<string, PurchaseInvoice>>> GetPurchaseInvoicesByIdentifiers(GetPurchaseInvoicesByIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<KeyedResult<string, PurchaseInvoice>>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesByIdentifiers");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Int-keyed counterpart of the lookup above: entries are KeyedResult&lt;int,
        /// PurchaseInvoice&gt;, posted to getPurchaseInvoicesByIds.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<KeyedResult<int, PurchaseInvoice>>>> GetPurchaseInvoicesByIdsAsync(GetPurchaseInvoicesByIdsRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<KeyedResult<int, PurchaseInvoice>>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesByIds");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking id batch lookup; one POST carries the whole request.
        /// </summary>
        public Core.Contract.Api.Response.Response<IList<KeyedResult<int, PurchaseInvoice>>> GetPurchaseInvoicesByIds(GetPurchaseInvoicesByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<KeyedResult<int, PurchaseInvoice>>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesByIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a plain IList&lt;PurchaseInvoice&gt; with no keys, posted to
        /// getPurchaseInvoicesByPurchaseDelivery.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>> GetPurchaseInvoicesByPurchaseDeliveryAsync(GetPurchaseInvoicesByPurchaseDeliveryRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesByPurchaseDelivery");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous delivery-based query.
        /// </summary>
        public Core.Contract.Api.Response.Response<IList<PurchaseInvoice>> GetPurchaseInvoicesByPurchaseDelivery(GetPurchaseInvoicesByPurchaseDeliveryRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesByPurchaseDelivery");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same reply shape as the delivery query, but it takes
        /// GetPurchaseInvoicesByPurchaseOrderRequest and uses the operation string
        /// getPurchaseInvoicesByPurchaseOrder.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>> GetPurchaseInvoicesByPurchaseOrderAsync(GetPurchaseInvoicesByPurchaseOrderRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesByPurchaseOrder");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking purchase-order query.
        /// </summary>
        public Core.Contract.Api.Response.Response<IList<PurchaseInvoice>> GetPurchaseInvoicesByPurchaseOrder(GetPurchaseInvoicesByPurchaseOrderRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesByPurchaseOrder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Another unkeyed IList&lt;PurchaseInvoice&gt; reply, routed to
        /// getPurchaseInvoicesBySupplierReference.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>> GetPurchaseInvoicesBySupplierReferenceAsync(GetPurchaseInvoicesBySupplierReferenceRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesBySupplierReference");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous supplier-reference query.
        /// </summary>
        public Core.Contract.Api.Response.Response<IList<PurchaseInvoice>> GetPurchaseInvoicesBySupplierReference(GetPurchaseInvoicesBySupplierReferenceRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesBySupplierReference");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Invoice-level paging: returns GetPurchaseInvoicesPageResult from
        /// getPurchaseInvoicesPage.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<GetPurchaseInvoicesPageResult>> GetPurchaseInvoicesPageAsync(GetPurchaseInvoicesPageRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetPurchaseInvoicesPageResult>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesPage");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking page fetch; on failure the warning is written before the exception leaves this
        /// method.
        /// </summary>
        public Core.Contract.Api.Response.Response<GetPurchaseInvoicesPageResult> GetPurchaseInvoicesPage(GetPurchaseInvoicesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<GetPurchaseInvoicesPageResult>>(request, "financial", "purchaseInvoice", "getPurchaseInvoicesPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reply type PurchaseInvoiceStockAdjustmentDifference is returned directly inside
        /// Response, without a GetResult wrapper.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<PurchaseInvoiceStockAdjustmentDifference>> GetPurchaseInvoiceStockAdjustmentDifferenceAsync(GetPurchaseInvoiceStockAdjustmentDifferenceRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<PurchaseInvoiceStockAdjustmentDifference>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceStockAdjustmentDifference");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous form of the stock-adjustment difference query.
        /// </summary>
        public Core.Contract.Api.Response.Response<PurchaseInvoiceStockAdjustmentDifference> GetPurchaseInvoiceStockAdjustmentDifference(GetPurchaseInvoiceStockAdjustmentDifferenceRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<PurchaseInvoiceStockAdjustmentDifference>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceStockAdjustmentDifference");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts to getPurchaseInvoiceStockAdjustmentRequisitionsSummary and returns a
        /// PurchaseInvoiceStockAdjustmentRequisitionsSummary.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<PurchaseInvoiceStockAdjustmentRequisitionsSummary>> GetPurchaseInvoiceStockAdjustmentRequisitionsSummaryAsync(GetPurchaseInvoiceStockAdjustmentRequisitionsSummaryRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<PurchaseInvoiceStockAdjustmentRequisitionsSummary>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceStockAdjustmentRequisitionsSummary");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking requisitions summary call.
        /// </summary>
        public Core.Contract.Api.Response.Response<PurchaseInvoiceStockAdjustmentRequisitionsSummary> GetPurchaseInvoiceStockAdjustmentRequisitionsSummary(GetPurchaseInvoiceStockAdjustmentRequisitionsSummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<PurchaseInvoiceStockAdjustmentRequisitionsSummary>>(request, "financial", "purchaseInvoice", "getPurchaseInvoiceStockAdjustmentRequisitionsSummary");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns GetListResult&lt;BulkRebookFailure&gt;, a list wrapper that differs from the
        /// GetResult used for single items.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<GetListResult<BulkRebookFailure>>> GetRebookPurchaseInvoicesFailuresAsync(GetRebookPurchaseInvoicesFailuresRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetListResult<BulkRebookFailure>>>(request, "financial", "purchaseInvoice", "getRebookPurchaseInvoicesFailures");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous fetch of rebook failures.
        /// </summary>
        public Core.Contract.Api.Response.Response<GetListResult<BulkRebookFailure>> GetRebookPurchaseInvoicesFailures(GetRebookPurchaseInvoicesFailuresRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<GetListResult<BulkRebookFailure>>>(request, "financial", "purchaseInvoice", "getRebookPurchaseInvoicesFailures");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Summary companion to the failures query, returning a BulkRebookSummary from
        /// getRebookPurchaseInvoicesSummary.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<BulkRebookSummary>> GetRebookPurchaseInvoicesSummaryAsync(GetRebookPurchaseInvoicesSummaryRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<BulkRebookSummary>>(request, "financial", "purchaseInvoice", "getRebookPurchaseInvoicesSummary");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking summary fetch.
        /// </summary>
        public Core.Contract.Api.Response.Response<BulkRebookSummary> GetRebookPurchaseInvoicesSummary(GetRebookPurchaseInvoicesSummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<BulkRebookSummary>>(request, "financial", "purchaseInvoice", "getRebookPurchaseInvoicesSummary");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts LinkIncomingEmailToPurchaseInvoiceCommand and returns
        /// LinkIncomingEmailToEntityResult. That result type is not specific to invoices, so the
        /// same shape can come from other entity clients.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<LinkIncomingEmailToEntityResult>> LinkIncomingEmailToPurchaseInvoiceAsync(LinkIncomingEmailToPurchaseInvoiceCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<LinkIncomingEmailToEntityResult>>(command, "financial", "purchaseInvoice", "linkIncomingEmailToPurchaseInvoice");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous email-link call.
        /// </summary>
        public Core.Contract.Api.Response.Response<LinkIncomingEmailToEntityResult> LinkIncomingEmailToPurchaseInvoice(LinkIncomingEmailToPurchaseInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<LinkIncomingEmailToEntityResult>>(command, "financial", "purchaseInvoice", "linkIncomingEmailToPurchaseInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Query that takes a request object yet goes out as POST. It returns an
        /// IList&lt;PurchaseInvoice&gt; from lookupPurchaseInvoiceAsPaymentSource.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>> LookupPurchaseInvoiceAsPaymentSourceAsync(LookupPurchaseInvoiceAsPaymentSourceRequest request)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "lookupPurchaseInvoiceAsPaymentSource");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of the payment-source lookup.
        /// </summary>
        public Core.Contract.Api.Response.Response<IList<PurchaseInvoice>> LookupPurchaseInvoiceAsPaymentSource(LookupPurchaseInvoiceAsPaymentSourceRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<IList<PurchaseInvoice>>>(request, "financial", "purchaseInvoice", "lookupPurchaseInvoiceAsPaymentSource");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts MovePurchaseInvoiceToDraftCommand and returns the operation-specific
        /// MovePurchaseInvoiceToDraftResult.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<MovePurchaseInvoiceToDraftResult>> MovePurchaseInvoiceToDraftAsync(MovePurchaseInvoiceToDraftCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<MovePurchaseInvoiceToDraftResult>>(command, "financial", "purchaseInvoice", "movePurchaseInvoiceToDraft");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous move-to-draft call.
        /// </summary>
        public Core.Contract.Api.Response.Response<MovePurchaseInvoiceToDraftResult> MovePurchaseInvoiceToDraft(MovePurchaseInvoiceToDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<MovePurchaseInvoiceToDraftResult>>(command, "financial", "purchaseInvoice", "movePurchaseInvoiceToDraft");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts ProcessPurchaseInvoiceCommand to processPurchaseInvoice. Like the discard and
        /// stock operations, it replies with Unit.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> ProcessPurchaseInvoiceAsync(ProcessPurchaseInvoiceCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "processPurchaseInvoice");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking process call, Unit-typed reply.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> ProcessPurchaseInvoice(ProcessPurchaseInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "processPurchaseInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reply is RebookPurchaseInvoiceAccountingResultCode inside Response, so the caller checks
        /// the code as well as the wrapper.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<RebookPurchaseInvoiceAccountingResultCode>> RebookPurchaseInvoiceAccountingAsync(RebookPurchaseInvoiceAccountingCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<RebookPurchaseInvoiceAccountingResultCode>>(command, "financial", "purchaseInvoice", "rebookPurchaseInvoiceAccounting");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous single-invoice rebook.
        /// </summary>
        public Core.Contract.Api.Response.Response<RebookPurchaseInvoiceAccountingResultCode> RebookPurchaseInvoiceAccounting(RebookPurchaseInvoiceAccountingCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<RebookPurchaseInvoiceAccountingResultCode>>(command, "financial", "purchaseInvoice", "rebookPurchaseInvoiceAccounting");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Batch rebook returning RebookPurchaseInvoicesResult. The failures and summary queries
        /// above use the same rebook naming.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<RebookPurchaseInvoicesResult>> RebookPurchaseInvoicesAsync(RebookPurchaseInvoicesCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<RebookPurchaseInvoicesResult>>(command, "financial", "purchaseInvoice", "rebookPurchaseInvoices");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking batch rebook. One POST to rebookPurchaseInvoices carries the whole command.
        /// </summary>
        public Core.Contract.Api.Response.Response<RebookPurchaseInvoicesResult> RebookPurchaseInvoices(RebookPurchaseInvoicesCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<RebookPurchaseInvoicesResult>>(command, "financial", "purchaseInvoice", "rebookPurchaseInvoices");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Item-level removal, returning RemovePurchaseInvoiceItemsFromStockResult rather than the
        /// Unit used by the two add-to-stock operations.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<RemovePurchaseInvoiceItemsFromStockResult>> RemovePurchaseInvoiceItemsFromStockAsync(RemovePurchaseInvoiceItemsFromStockCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<RemovePurchaseInvoiceItemsFromStockResult>>(command, "financial", "purchaseInvoice", "removePurchaseInvoiceItemsFromStock");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous removal call.
        /// </summary>
        public Core.Contract.Api.Response.Response<RemovePurchaseInvoiceItemsFromStockResult> RemovePurchaseInvoiceItemsFromStock(RemovePurchaseInvoiceItemsFromStockCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<RemovePurchaseInvoiceItemsFromStockResult>>(command, "financial", "purchaseInvoice", "removePurchaseInvoiceItemsFromStock");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a RepairPurchaseInvoiceAccountingDataResultCode. Like the rebook and retry
        /// operations, the outcome is a code type rather than a result object.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<RepairPurchaseInvoiceAccountingDataResultCode>> RepairPurchaseInvoiceAccountingDataAsync(RepairPurchaseInvoiceAccountingDataCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<RepairPurchaseInvoiceAccountingDataResultCode>>(command, "financial", "purchaseInvoice", "repairPurchaseInvoiceAccountingData");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking repair call.
        /// </summary>
        public Core.Contract.Api.Response.Response<RepairPurchaseInvoiceAccountingDataResultCode> RepairPurchaseInvoiceAccountingData(RepairPurchaseInvoiceAccountingDataCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<RepairPurchaseInvoiceAccountingDataResultCode>>(command, "financial", "purchaseInvoice", "repairPurchaseInvoiceAccountingData");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts RetryPurchaseInvoiceAccountingBookingCommand and returns
        /// RetryPurchaseInvoiceAccountingBookingResultCode.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<RetryPurchaseInvoiceAccountingBookingResultCode>> RetryPurchaseInvoiceAccountingBookingAsync(RetryPurchaseInvoiceAccountingBookingCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<RetryPurchaseInvoiceAccountingBookingResultCode>>(command, "financial", "purchaseInvoice", "retryPurchaseInvoiceAccountingBooking");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous retry. This client makes one attempt per call and adds no retry loop of its
        /// own around Post.
        /// </summary>
        public Core.Contract.Api.Response.Response<RetryPurchaseInvoiceAccountingBookingResultCode> RetryPurchaseInvoiceAccountingBooking(RetryPurchaseInvoiceAccountingBookingCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<RetryPurchaseInvoiceAccountingBookingResultCode>>(command, "financial", "purchaseInvoice", "retryPurchaseInvoiceAccountingBooking");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posts UpdatePurchaseInvoiceCommand to updatePurchaseInvoice, and the reply is an
        /// UpdatePurchaseInvoiceResult.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<UpdatePurchaseInvoiceResult>> UpdatePurchaseInvoiceAsync(UpdatePurchaseInvoiceCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<UpdatePurchaseInvoiceResult>>(command, "financial", "purchaseInvoice", "updatePurchaseInvoice");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking update call.
        /// </summary>
        public Core.Contract.Api.Response.Response<UpdatePurchaseInvoiceResult> UpdatePurchaseInvoice(UpdatePurchaseInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<UpdatePurchaseInvoiceResult>>(command, "financial", "purchaseInvoice", "updatePurchaseInvoice");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Plural command that covers many invoices in one POST to updatePurchaseInvoicesBanState,
        /// with a Unit reply.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> UpdatePurchaseInvoicesBanStateAsync(UpdatePurchaseInvoicesBanStateCommand command)
        {
            var ret = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "updatePurchaseInvoicesBanState");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Synchronous ban-state update, the last pair in the class.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> UpdatePurchaseInvoicesBanState(UpdatePurchaseInvoicesBanStateCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoice", "updatePurchaseInvoicesBanState");
            }
            catch (Exception ex)
            {
                // Same warning-then-rethrow as every blocking method here, so no exception is
                // swallowed and the caller always sees the failure.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}

/*
 * Exposes the purchase invoice approval operations of the financial area as client calls that send
 * a command or request object through an HTTP sender and hand back a typed Response. Every
 * operation comes as a pair: an async method that returns the task from IHttpSender.PostAsync
 * unawaited, and a blocking method that calls IHttpSender.Post inside a try block that logs any
 * exception as a warning and rethrows it. Both members of a pair pass the same argument with the
 * same three route strings ("financial", "purchaseInvoiceApproval" and the operation name) and ask
 * for the same Response type. The sender and logger are the inherited _httpSender and _log
 * members, which the constructor supplies to the base class.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;
namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async and the blocking client interfaces on one object, and passes the
    /// async interface as the base class's type argument, so a single instance serves either
    /// calling style. Reads such as candidates and request models go out through Post or PostAsync
    /// exactly like the commands.
    /// </summary>
    internal class PurchaseInvoiceApprovalApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IPurchaseInvoiceApprovalApiServiceAsyncClient>, IPurchaseInvoiceApprovalApiServiceAsyncClient, IPurchaseInvoiceApprovalApiServiceClient
    {
        /// <summary>
        /// Does no work of its own. It forwards the configuration, the logger cast to the
        /// non-generic ILog, and the HTTP sender to the base class, whose _log and _httpSender
        /// members every method below relies on.
        /// </summary>
        public PurchaseInvoiceApprovalApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<PurchaseInvoiceApprovalApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender) : base(config, (Qualara.Core.Contract.Logging.ILog)log, httpSender)
        {
        }
        
        /// <summary>
        /// Returns this instance because the class itself implements the async interface, so
        /// callers that reach the client through Service get the async methods declared below.
        /// </summary>
        public override IPurchaseInvoiceApprovalApiServiceAsyncClient Service { get { return this; } }
        
        /// <summary>
        /// Starts the approve call and returns the sender's task without awaiting it. There is no
        /// try block here, so any exception thrown by PostAsync, or any fault carried by the task,
        /// reaches the caller without the warning that the blocking variant writes.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<ApprovePurchaseInvoiceResultCode>>> ApprovePurchaseInvoiceAsync(ApprovePurchaseInvoiceCommand command)
        {
            // The area, service and operation strings must stay identical to those in
            // ApprovePurchaseInvoice so that both calling styles target the same operation. The
            // response type argument must also match, because the compiler cannot check it against
            // what the server returns.
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<ApprovePurchaseInvoiceResultCode>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<ApprovePurchaseInvoiceResultCode>>>(command, "financial", "purchaseInvoiceApproval", "approvePurchaseInvoice");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking counterpart of ApprovePurchaseInvoiceAsync. Its result code type,
        /// ApprovePurchaseInvoiceResultCode, belongs to this operation alone.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<ApprovePurchaseInvoiceResultCode>> ApprovePurchaseInvoice(ApprovePurchaseInvoiceCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<ApprovePurchaseInvoiceResultCode>>>(command, "financial", "purchaseInvoiceApproval", "approvePurchaseInvoice");
            }
            catch (System.Exception ex)
            {
                // Writes the exception's full ToString text, which includes the message, stack
                // trace and inner exceptions, at warning level. The bare throw then rethrows the
                // same exception with its original stack trace, so logging here never replaces or
                // hides the failure from the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Cancel uses the same PurchaseInvoiceApprovalResultCode type as the request operation,
        /// while approve and reject each have their own result code type. Callers handling cancel
        /// results therefore share code paths with request results.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>>> CancelPurchaseInvoiceApprovalAsync(CancelPurchaseInvoiceApprovalCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>>>(command, "financial", "purchaseInvoiceApproval", "cancelPurchaseInvoiceApproval");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Follows the same log-and-rethrow pattern as ApprovePurchaseInvoice. Only the command
        /// type and the operation name differ.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>> CancelPurchaseInvoiceApproval(CancelPurchaseInvoiceApprovalCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>>>(command, "financial", "purchaseInvoiceApproval", "cancelPurchaseInvoiceApproval");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// A read that returns its payload as GetResult of a single PurchaseInvoiceApprovalRequest,
        /// not a list, even though it is sent through PostAsync like the commands.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequest>>> GetPendingPurchaseInvoiceApprovalRequestAsync(GetPendingPurchaseInvoiceApprovalRequestRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequest>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequest>>>(request, "financial", "purchaseInvoiceApproval", "getPendingPurchaseInvoiceApprovalRequest");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking read of the pending request. Exceptions are logged as warnings and rethrown, as
        /// in the other blocking methods.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequest>> GetPendingPurchaseInvoiceApprovalRequest(GetPendingPurchaseInvoiceApprovalRequestRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequest>>>(request, "financial", "purchaseInvoiceApproval", "getPendingPurchaseInvoiceApprovalRequest");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Returns the candidates wrapped as one PurchaseInvoiceApprovalCandidates object inside
        /// GetResult, rather than as a GetListResult.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalCandidates>>> GetPurchaseInvoiceApprovalCandidatesAsync(GetPurchaseInvoiceApprovalCandidatesRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalCandidates>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalCandidates>>>(request, "financial", "purchaseInvoiceApproval", "getPurchaseInvoiceApprovalCandidates");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking candidates read, using the same route strings and response type as
        /// GetPurchaseInvoiceApprovalCandidatesAsync.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalCandidates>> GetPurchaseInvoiceApprovalCandidates(GetPurchaseInvoiceApprovalCandidatesRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalCandidates>>>(request, "financial", "purchaseInvoiceApproval", "getPurchaseInvoiceApprovalCandidates");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Fetches a PurchaseInvoiceApprovalRequestModel, which is a different payload type from
        /// the PurchaseInvoiceApprovalRequest returned by the pending-request read, although both
        /// arrive inside GetResult.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequestModel>>> GetPurchaseInvoiceApprovalRequestModelAsync(GetPurchaseInvoiceApprovalRequestModelRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequestModel>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequestModel>>>(request, "financial", "purchaseInvoiceApproval", "getPurchaseInvoiceApprovalRequestModel");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking model read, with the same log-and-rethrow handling.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequestModel>> GetPurchaseInvoiceApprovalRequestModel(GetPurchaseInvoiceApprovalRequestModelRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceApprovalRequestModel>>>(request, "financial", "purchaseInvoiceApproval", "getPurchaseInvoiceApprovalRequestModel");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Unlike the other reads in this client, the page result type is the Response payload
        /// directly rather than being wrapped in GetResult.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<PurchaseInvoiceApprovalRequestsPageResult>> GetPurchaseInvoiceApprovalRequestsPageAsync(GetPurchaseInvoiceApprovalRequestsPageRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<PurchaseInvoiceApprovalRequestsPageResult>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<PurchaseInvoiceApprovalRequestsPageResult>>(request, "financial", "purchaseInvoiceApproval", "getPurchaseInvoiceApprovalRequestsPage");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking page read. The request object is posted as given, so any paging values are
        /// whatever the caller set on it.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<PurchaseInvoiceApprovalRequestsPageResult> GetPurchaseInvoiceApprovalRequestsPage(GetPurchaseInvoiceApprovalRequestsPageRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<PurchaseInvoiceApprovalRequestsPageResult>>(request, "financial", "purchaseInvoiceApproval", "getPurchaseInvoiceApprovalRequestsPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Reject reports through RejectPurchaseInvoiceApprovalResultCode, a result code type
        /// separate from the one used by request and cancel.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<RejectPurchaseInvoiceApprovalResultCode>>> RejectPurchaseInvoiceApprovalAsync(RejectPurchaseInvoiceApprovalCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<RejectPurchaseInvoiceApprovalResultCode>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<RejectPurchaseInvoiceApprovalResultCode>>>(command, "financial", "purchaseInvoiceApproval", "rejectPurchaseInvoiceApproval");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking reject, with the same log-and-rethrow handling as the other commands.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<RejectPurchaseInvoiceApprovalResultCode>> RejectPurchaseInvoiceApproval(RejectPurchaseInvoiceApprovalCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<RejectPurchaseInvoiceApprovalResultCode>>>(command, "financial", "purchaseInvoiceApproval", "rejectPurchaseInvoiceApproval");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Creates an approval request. Its result code type, PurchaseInvoiceApprovalResultCode, is
        /// shared with the cancel operation.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>>> RequestPurchaseInvoiceApprovalAsync(RequestPurchaseInvoiceApprovalCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>>>(command, "financial", "purchaseInvoiceApproval", "requestPurchaseInvoiceApproval");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking counterpart of RequestPurchaseInvoiceApprovalAsync. The operation name must
        /// match the async variant exactly.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>> RequestPurchaseInvoiceApproval(RequestPurchaseInvoiceApprovalCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<PurchaseInvoiceApprovalResultCode>>>(command, "financial", "purchaseInvoiceApproval", "requestPurchaseInvoiceApproval");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}

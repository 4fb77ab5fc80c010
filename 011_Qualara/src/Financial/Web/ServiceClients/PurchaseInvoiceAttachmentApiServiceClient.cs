/*
 * Exposes the purchase invoice attachment operations of the financial area as client calls that
 * post a command or request object through an HTTP sender and return a typed Response. Each
 * operation has an async method that hands back the task from IHttpSender.PostAsync unawaited, and
 * a blocking method that calls IHttpSender.Post, logs any exception as a warning and rethrows it.
 * Both variants of an operation use the route strings "financial" and "purchaseInvoiceAttachment"
 * plus the operation name, along with the same response type. Payload shapes vary by operation:
 * CreateResult, a bare DeleteResultCode, CommandResult, GetResult, GetListResult, a paged result,
 * an int count, and Unit.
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
    /// Implements the async and blocking attachment interfaces on one object and gives the async
    /// interface to the base class as its type argument. The same instance therefore answers both
    /// styles, and every call, read or write, goes out through Post or PostAsync.
    /// </summary>
    internal class PurchaseInvoiceAttachmentApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IPurchaseInvoiceAttachmentApiServiceAsyncClient>, IPurchaseInvoiceAttachmentApiServiceAsyncClient, IPurchaseInvoiceAttachmentApiServiceClient
    {
        /// <summary>
        /// Holds no state of its own. It passes the configuration, the logger cast to the
        /// non-generic ILog, and the sender to the base class, which provides the _log and
        /// _httpSender members used by each method.
        /// </summary>
        public PurchaseInvoiceAttachmentApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<PurchaseInvoiceAttachmentApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender) : base(config, (Qualara.Core.Contract.Logging.ILog)log, httpSender)
        {
        }
        
        /// <summary>
        /// Returns this instance, since the class itself implements
        /// IPurchaseInvoiceAttachmentApiServiceAsyncClient.
        /// </summary>
        public override IPurchaseInvoiceAttachmentApiServiceAsyncClient Service { get { return this; } }
        
        /// <summary>
        /// The create result comes back as CreateResult directly, not wrapped in a CommandResult
        /// with an operation-specific code as in the approval client. No try block is present, so
        /// failures reach the caller through the task or a direct throw, without being logged here.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>> CreatePurchaseInvoiceAttachmentAsync(CreatePurchaseInvoiceAttachmentCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(command, "financial", "purchaseInvoiceAttachment", "createPurchaseInvoiceAttachment");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking create. Any exception from Post is logged at warning level with its full
        /// ToString text and then rethrown unchanged by the bare throw, so the stack trace is
        /// preserved.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CreateResult> CreatePurchaseInvoiceAttachment(CreatePurchaseInvoiceAttachmentCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(command, "financial", "purchaseInvoiceAttachment", "createPurchaseInvoiceAttachment");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Delete returns the DeleteResultCode itself as the Response payload, with no
        /// CommandResult wrapper. Callers therefore read the outcome code directly from the
        /// response.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>> DeletePurchaseInvoiceAttachmentAsync(DeletePurchaseInvoiceAttachmentCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>>(command, "financial", "purchaseInvoiceAttachment", "deletePurchaseInvoiceAttachment");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking delete, with the same log-and-rethrow handling as the other blocking methods.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode> DeletePurchaseInvoiceAttachment(DeletePurchaseInvoiceAttachmentCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>>(command, "financial", "purchaseInvoiceAttachment", "deletePurchaseInvoiceAttachment");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// The command type carries "PurchaseInvoice" in its name, but the result code type,
        /// EnqueueExportAttachmentToEconomicResultCode, does not. Keep the name as written when
        /// touching this signature. The operation name must stay identical to the one in the
        /// blocking variant.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<EnqueueExportAttachmentToEconomicResultCode>>> EnqueueExportPurchaseInvoiceAttachmentToEconomicAsync(EnqueueExportPurchaseInvoiceAttachmentToEconomicCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<EnqueueExportAttachmentToEconomicResultCode>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<EnqueueExportAttachmentToEconomicResultCode>>>(command, "financial", "purchaseInvoiceAttachment", "enqueueExportPurchaseInvoiceAttachmentToEconomic");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking enqueue. The call returns once Post returns; nothing in this method waits for
        /// the export it enqueues.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<EnqueueExportAttachmentToEconomicResultCode>> EnqueueExportPurchaseInvoiceAttachmentToEconomic(EnqueueExportPurchaseInvoiceAttachmentToEconomicCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<EnqueueExportAttachmentToEconomicResultCode>>>(command, "financial", "purchaseInvoiceAttachment", "enqueueExportPurchaseInvoiceAttachmentToEconomic");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Uses the same response type as GetPurchaseInvoiceAttachmentAsync, GetResult of a single
        /// PurchaseInvoiceAttachment. Only the request type and the operation name tell the two
        /// apart, so swapping the route string would still compile.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>>> GetFirstPurchaseInvoicePdfAttachmentAsync(GetFirstPurchaseInvoicePdfAttachmentRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>>>(request, "financial", "purchaseInvoiceAttachment", "getFirstPurchaseInvoicePdfAttachment");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking read of the first PDF attachment, logging and rethrowing any failure.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>> GetFirstPurchaseInvoicePdfAttachment(GetFirstPurchaseInvoicePdfAttachmentRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>>>(request, "financial", "purchaseInvoiceAttachment", "getFirstPurchaseInvoicePdfAttachment");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Fetches one attachment by the criteria in the request. It returns the same GetResult
        /// payload type as the first-PDF read.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>>> GetPurchaseInvoiceAttachmentAsync(GetPurchaseInvoiceAttachmentRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoiceAttachment");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking single-attachment read, with the same log-and-rethrow handling.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>> GetPurchaseInvoiceAttachment(GetPurchaseInvoiceAttachmentRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PurchaseInvoiceAttachment>>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoiceAttachment");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Returns a GetListResult of PurchaseInvoiceAttachment. The outgoing-payment attachments
        /// read declares the same type, so only the operation string separates their routes.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>>> GetPurchaseInvoiceAttachmentsAsync(GetPurchaseInvoiceAttachmentsRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoiceAttachments");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking list read. The request is posted exactly as the caller built it.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>> GetPurchaseInvoiceAttachments(GetPurchaseInvoiceAttachmentsRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoiceAttachments");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// The count comes back as a plain int inside Response, with no result wrapper. This is the
        /// only operation in this client with a primitive payload.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<int>> GetPurchaseInvoiceAttachmentsCountAsync(GetPurchaseInvoiceAttachmentsCountRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<int>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<int>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoiceAttachmentsCount");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking count, logging and rethrowing any exception from Post.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<int> GetPurchaseInvoiceAttachmentsCount(GetPurchaseInvoiceAttachmentsCountRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<int>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoiceAttachmentsCount");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Shares its response type with GetPurchaseInvoiceAttachmentsAsync but targets the
        /// operation named getPurchaseInvoiceOutgoingPaymentAttachments, so the route string is
        /// what selects it.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>>> GetPurchaseInvoiceOutgoingPaymentAttachmentsAsync(GetPurchaseInvoiceOutgoingPaymentAttachmentsRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoiceOutgoingPaymentAttachments");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking outgoing-payment attachments read, with the same log-and-rethrow handling.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>> GetPurchaseInvoiceOutgoingPaymentAttachments(GetPurchaseInvoiceOutgoingPaymentAttachmentsRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<PurchaseInvoiceAttachment>>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoiceOutgoingPaymentAttachments");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// The paged result type is the Response payload directly, without a GetResult or
        /// GetListResult wrapper.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<PurchaseInvoicesAttachmentPagedResult>> GetPurchaseInvoicesAttachmentPageAsync(GetPurchaseInvoicesAttachmentPageRequest request)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<PurchaseInvoicesAttachmentPagedResult>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<PurchaseInvoicesAttachmentPagedResult>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoicesAttachmentPage");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking page read. The operation name getPurchaseInvoicesAttachmentPage uses the plural
        /// "Invoices", and it must match the async variant exactly.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<PurchaseInvoicesAttachmentPagedResult> GetPurchaseInvoicesAttachmentPage(GetPurchaseInvoicesAttachmentPageRequest request)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<PurchaseInvoicesAttachmentPagedResult>>(request, "financial", "purchaseInvoiceAttachment", "getPurchaseInvoicesAttachmentPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// Update returns Response of Unit, so it carries no data beyond what Response itself
        /// holds. Success or failure has to be read from the Response or from an exception.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> UpdatePurchaseInvoiceAttachmentAsync(UpdatePurchaseInvoiceAttachmentCommand command)
        {
            System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> result = this._httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoiceAttachment", "updatePurchaseInvoiceAttachment");
            result.ConfigureAwait(false);
            return result;
        }
        
        /// <summary>
        /// Blocking update. Any exception from Post is logged as a warning with its full text and
        /// then rethrown to the caller.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdatePurchaseInvoiceAttachment(UpdatePurchaseInvoiceAttachmentCommand command)
        {
            try
            {
                return this._httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "financial", "purchaseInvoiceAttachment", "updatePurchaseInvoiceAttachment");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}

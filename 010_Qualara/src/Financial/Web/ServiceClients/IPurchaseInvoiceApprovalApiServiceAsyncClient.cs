using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous counterpart of IPurchaseInvoiceApprovalApiServiceClient. It inherits every
    /// synchronous member and adds a Task-returning method with the same request type and the same
    /// wrapped result for each one. An implementation therefore has to supply both forms, and they
    /// should behave the same, so callers can switch between them without seeing any difference.
    /// The approve, reject, cancel and request commands return a CommandResult carrying a result
    /// code. Callers should inspect that code together with the Response, because it reports the
    /// outcome of the workflow step itself. Approve and reject each use their own code type, while
    /// cancel and request share PurchaseInvoiceApprovalResultCode.
    /// </summary>
    public interface IPurchaseInvoiceApprovalApiServiceAsyncClient : IPurchaseInvoiceApprovalApiServiceClient
    {
        /// <summary>
        /// Approves a purchase invoice to be processed later
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CommandResult<ApprovePurchaseInvoiceResultCode>>> ApprovePurchaseInvoiceAsync(
            ApprovePurchaseInvoiceCommand command);
        
        /// <summary>
        /// Cancels the purchase invoice approval process cycle entity
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CommandResult<PurchaseInvoiceApprovalResultCode>>> CancelPurchaseInvoiceApprovalAsync(
            CancelPurchaseInvoiceApprovalCommand command);

        /// <summary>
        /// Gets purchase invoice's pending approval request.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<PurchaseInvoiceApprovalRequest>>> GetPendingPurchaseInvoiceApprovalRequestAsync(
            GetPendingPurchaseInvoiceApprovalRequestRequest request);

        /// <summary>
        /// Get purchase invoice approval candidates
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<PurchaseInvoiceApprovalCandidates>>> GetPurchaseInvoiceApprovalCandidatesAsync(
            GetPurchaseInvoiceApprovalCandidatesRequest request);
        
        /// <summary>
        /// Gets purchase invoice's approval request model
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<PurchaseInvoiceApprovalRequestModel>>> GetPurchaseInvoiceApprovalRequestModelAsync(
            GetPurchaseInvoiceApprovalRequestModelRequest request);

        /// <summary>
        /// Gets purchase invoice's approval requests
        /// </summary>
        [MustUseReturnValue]
        Task<Response<PurchaseInvoiceApprovalRequestsPageResult>> GetPurchaseInvoiceApprovalRequestsPageAsync(
            GetPurchaseInvoiceApprovalRequestsPageRequest request);

        /// <summary>
        /// Rejects a purchase invoice request for approval
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CommandResult<RejectPurchaseInvoiceApprovalResultCode>>> RejectPurchaseInvoiceApprovalAsync(
            RejectPurchaseInvoiceApprovalCommand command);

        /// <summary>
        /// Process purchase invoice approval cycle
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CommandResult<PurchaseInvoiceApprovalResultCode>>> RequestPurchaseInvoiceApprovalAsync(
            RequestPurchaseInvoiceApprovalCommand command);
    }
}

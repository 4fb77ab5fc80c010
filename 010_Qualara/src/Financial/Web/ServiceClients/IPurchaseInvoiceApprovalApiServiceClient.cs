using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Synchronous client for the purchase invoice approval workflow. It can request approval for
    /// an invoice, approve or reject that request, cancel the cycle, and read the pending request,
    /// the candidates, the request model and a paged list of requests. Each command returns a
    /// CommandResult with a result code that reports the workflow outcome separately from the
    /// transport Response. Approve and reject have dedicated code types, and request and cancel
    /// share one. The single-item reads return GetResult, which must be unwrapped before use. The
    /// requests list comes back one page at a time.
    /// </summary>
    public interface IPurchaseInvoiceApprovalApiServiceClient
    {
        /// <summary>
        /// Approves a purchase invoice to be processed later
        /// </summary>
        [MustUseReturnValue]
        Response<CommandResult<ApprovePurchaseInvoiceResultCode>> ApprovePurchaseInvoice(
            ApprovePurchaseInvoiceCommand command);
        
        /// <summary>
        /// Cancels the purchase invoice approval process cycle entity
        /// </summary>
        [MustUseReturnValue]
        Response<CommandResult<PurchaseInvoiceApprovalResultCode>> CancelPurchaseInvoiceApproval(
            CancelPurchaseInvoiceApprovalCommand command);

        /// <summary>
        /// Gets purchase invoice's pending approval request.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<PurchaseInvoiceApprovalRequest>> GetPendingPurchaseInvoiceApprovalRequest(
            GetPendingPurchaseInvoiceApprovalRequestRequest request);

        /// <summary>
        /// Get purchase invoice approval candidates
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<PurchaseInvoiceApprovalCandidates>> GetPurchaseInvoiceApprovalCandidates(
            GetPurchaseInvoiceApprovalCandidatesRequest request);
        
        /// <summary>
        /// Gets purchase invoice's approval request model
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<PurchaseInvoiceApprovalRequestModel>> GetPurchaseInvoiceApprovalRequestModel(
            GetPurchaseInvoiceApprovalRequestModelRequest request);

        /// <summary>
        /// Gets purchase invoice's approval requests
        /// </summary>
        [MustUseReturnValue]
        Response<PurchaseInvoiceApprovalRequestsPageResult> GetPurchaseInvoiceApprovalRequestsPage(
            GetPurchaseInvoiceApprovalRequestsPageRequest request);

        /// <summary>
        /// Rejects a purchase invoice request for approval
        /// </summary>
        [MustUseReturnValue]
        Response<CommandResult<RejectPurchaseInvoiceApprovalResultCode>> RejectPurchaseInvoiceApproval(
            RejectPurchaseInvoiceApprovalCommand command);

        /// <summary>
        /// Process purchase invoice approval cycle
        /// </summary>
        [MustUseReturnValue]
        Response<CommandResult<PurchaseInvoiceApprovalResultCode>> RequestPurchaseInvoiceApproval(
            RequestPurchaseInvoiceApprovalCommand command);
    }
}

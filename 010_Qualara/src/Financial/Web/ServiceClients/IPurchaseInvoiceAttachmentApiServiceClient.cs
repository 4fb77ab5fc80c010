using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Synchronous client for purchase invoice attachments. It can create, update and delete an
    /// attachment, count attachments, list them for an invoice or for outgoing payments, page
    /// through them, and fetch the first PDF. The export to e-conomic is only queued, so a
    /// successful response does not mean the export has finished. Its CommandResult code reports
    /// whether the request was enqueued. Create returns a CreateResult, and delete returns a
    /// DeleteResultCode that callers should inspect. The single-attachment reads return a
    /// GetResult, which may contain no item.
    /// </summary>
    public interface IPurchaseInvoiceAttachmentApiServiceClient
    {
        /// <summary>
        /// Creates purchase invoice attachment record.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateResult> CreatePurchaseInvoiceAttachment(
            CreatePurchaseInvoiceAttachmentCommand command);

        /// <summary>
        /// Deletes purchase invoice attachment.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteResultCode> DeletePurchaseInvoiceAttachment(
            DeletePurchaseInvoiceAttachmentCommand command);
     
        /// <summary>
        /// Enqueues purchase invoice attachment export to e-conomic.
        /// </summary>
        [MustUseReturnValue]
        Response<CommandResult<EnqueueExportAttachmentToEconomicResultCode>> EnqueueExportPurchaseInvoiceAttachmentToEconomic(
            EnqueueExportPurchaseInvoiceAttachmentToEconomicCommand command);

        /// <summary>
        /// Retrieved first purchase invoice pdf attachment.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<PurchaseInvoiceAttachment>> GetFirstPurchaseInvoicePdfAttachment(
            GetFirstPurchaseInvoicePdfAttachmentRequest request);
        
        /// <summary>
        /// Retrieves purchase invoice attachment by id.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<PurchaseInvoiceAttachment>> GetPurchaseInvoiceAttachment(
            GetPurchaseInvoiceAttachmentRequest request);

        /// <summary>
        /// Retrieves a list of purchase invoice attachment.
        /// </summary>
        [MustUseReturnValue]
        Response<GetListResult<PurchaseInvoiceAttachment>> GetPurchaseInvoiceAttachments(
            GetPurchaseInvoiceAttachmentsRequest request);

        /// <summary>
        /// Retrieves purchase invoice attachment count.
        /// </summary>
        [MustUseReturnValue]
        Response<int> GetPurchaseInvoiceAttachmentsCount(
            GetPurchaseInvoiceAttachmentsCountRequest request);
        
        /// <summary>
        /// Retrieves a list of purchase invoice attachment related to outgoing payments.
        /// </summary>
        [MustUseReturnValue]
        Response<GetListResult<PurchaseInvoiceAttachment>> GetPurchaseInvoiceOutgoingPaymentAttachments(
            GetPurchaseInvoiceOutgoingPaymentAttachmentsRequest request);

        /// <summary>
        /// Retrieves purchase invoice attachment page.
        /// </summary>
        [MustUseReturnValue]
        Response<PurchaseInvoicesAttachmentPagedResult> GetPurchaseInvoicesAttachmentPage(
            GetPurchaseInvoicesAttachmentPageRequest request);

        /// <summary>
        /// Updates the purchase invoice attachment.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdatePurchaseInvoiceAttachment(
            UpdatePurchaseInvoiceAttachmentCommand command);
    }
}

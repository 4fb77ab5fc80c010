using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous counterpart of IPurchaseInvoiceAttachmentApiServiceClient. It inherits all the
    /// synchronous members, so an implementation has to provide both forms with matching request
    /// and result types. Delete returns a DeleteResultCode, and callers should check that code as
    /// well as the Response. EnqueueExportPurchaseInvoiceAttachmentToEconomicAsync only places an
    /// export to e-conomic in a queue. A successful result therefore shows the job was accepted,
    /// not that the export has finished. GetFirstPurchaseInvoicePdfAttachmentAsync returns a single
    /// attachment inside a GetResult, so callers must handle the case where the invoice has no PDF
    /// attachment.
    /// </summary>
    public interface IPurchaseInvoiceAttachmentApiServiceAsyncClient : IPurchaseInvoiceAttachmentApiServiceClient
    {
        /// <summary>
        /// Creates purchase invoice attachment record.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreatePurchaseInvoiceAttachmentAsync(
            CreatePurchaseInvoiceAttachmentCommand command);

        /// <summary>
        /// Deletes purchase invoice attachment.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeletePurchaseInvoiceAttachmentAsync(
            DeletePurchaseInvoiceAttachmentCommand command);

        /// <summary>
        /// Enqueues purchase invoice attachment export to e-conomic.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CommandResult<EnqueueExportAttachmentToEconomicResultCode>>> EnqueueExportPurchaseInvoiceAttachmentToEconomicAsync(
            EnqueueExportPurchaseInvoiceAttachmentToEconomicCommand command);

        /// <summary>
        /// Retrieved first purchase invoice pdf attachment.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<PurchaseInvoiceAttachment>>> GetFirstPurchaseInvoicePdfAttachmentAsync(
            GetFirstPurchaseInvoicePdfAttachmentRequest request);

        /// <summary>
        /// Retrieves purchase invoice attachment by id.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<PurchaseInvoiceAttachment>>> GetPurchaseInvoiceAttachmentAsync(
            GetPurchaseInvoiceAttachmentRequest request);

        /// <summary>
        /// Retrieves a list of purchase invoice attachment.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetListResult<PurchaseInvoiceAttachment>>> GetPurchaseInvoiceAttachmentsAsync(
            GetPurchaseInvoiceAttachmentsRequest request);

        /// <summary>
        /// Retrieves purchase invoice attachment count.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<int>> GetPurchaseInvoiceAttachmentsCountAsync(
            GetPurchaseInvoiceAttachmentsCountRequest request);
        
        /// <summary>
        /// Retrieves a list of purchase invoice attachment related to outgoing payments.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetListResult<PurchaseInvoiceAttachment>>> GetPurchaseInvoiceOutgoingPaymentAttachmentsAsync(
            GetPurchaseInvoiceOutgoingPaymentAttachmentsRequest request);

        /// <summary>
        /// Retrieves purchase invoice attachment page.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<PurchaseInvoicesAttachmentPagedResult>> GetPurchaseInvoicesAttachmentPageAsync(
            GetPurchaseInvoicesAttachmentPageRequest request);

        /// <summary>
        /// Updates the purchase invoice attachment.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdatePurchaseInvoiceAttachmentAsync(
            UpdatePurchaseInvoiceAttachmentCommand command);
    }
}

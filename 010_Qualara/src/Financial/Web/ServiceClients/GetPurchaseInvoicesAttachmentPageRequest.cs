/*
 * Paged query for purchase invoice attachments. Its Optional filters cover file name and title
 * patterns and lists of outgoing payment and invoice ids, and its sort list is empty by default.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoicesAttachmentPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public Optional<string?> FileNamePattern { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
    public Optional<List<int>> OutgoingPaymentIds { get; set; }
    public Optional<List<int>> PurchaseInvoiceIds { get; set; }
    public IList<PurchaseInvoiceAttachmentSortInfo> SortInfo { get; set; } = [];
    public Optional<string?> TitlePattern { get; set; }
}

/*
 * Paging request for sales order attachments, which can be narrowed by sales order, dispatch or
 * invoice ids and by file name or title patterns.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrdersAttachmentPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }

    public Optional<List<int>> DispatchIds { get; set; }

    public Optional<string> FileNamePattern { get; set; }

    public bool? IncludeOverallEntryCount { get; set; } = null;

    public Optional<List<int>> InvoiceIds { get; set; }

    public required int Offset { get; set; }

    public Optional<List<int>> SalesOrderIds { get; set; }

    /// <summary>
    /// Defaults to an empty list of SalesOrderAttachmentSortInfo, so it is non-null unless a caller
    /// assigns null.
    /// </summary>
    public IList<SalesOrderAttachmentSortInfo> SortInfo { get; set; } = new List<SalesOrderAttachmentSortInfo>();

    public Optional<string> TitlePattern { get; set; }
}

/*
 * Paging request for sales order quote attachments, with required Count and Offset, optional
 * quote-id, file-name and title filters, and a sort list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderQuotesAttachmentPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }

    public Optional<string> FileNamePattern { get; set; }

    /// <summary>
    /// Null by default, so no value is sent for the overall count unless a caller sets true or
    /// false.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; } = null;

    public required int Offset { get; set; }

    public Optional<List<int>> SalesOrderQuoteIds { get; set; }

    /// <summary>
    /// Starts as an empty list rather than null, so callers can add sort entries directly.
    /// </summary>
    public IList<SalesOrderQuoteAttachmentSortInfo> SortInfo { get; set; } = new List<SalesOrderQuoteAttachmentSortInfo>();

    public Optional<string> TitlePattern { get; set; }
}

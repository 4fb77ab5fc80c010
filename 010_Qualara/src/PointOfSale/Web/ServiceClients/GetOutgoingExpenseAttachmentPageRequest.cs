/*
 * Paged request for outgoing expense attachments, filtered by expense ids and by file name and
 * title patterns, with a list of sort entries.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a page of OutgointgeExpenseAttachment with a total search-pattern-matching entry count .
public class GetOutgoingExpenseAttachmentPageRequest :
    IRequest,
    IPolymorphicModel,
    IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public ApiContract.Optional<string> FileNamePattern { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
    public ApiContract.Optional<IList<int>> OutgoingExpenseIds { get; set; }
    /// <summary>
    /// Starts as an empty list, so a request built without sort entries sends an empty list rather
    /// than null.
    /// </summary>
    public IList<OutgoingExpenseAttachmentSortInfo> SortInfo { get; set; } = [];
    public ApiContract.Optional<string> TitlePattern { get; set; }
    /* DO NOT add ToString! */
}

/*
 * Requests one page of appendix attachments, selected by appendix ids, appendix numbers and file
 * name or title patterns. Count and Offset are required. SortInfo starts empty, and the filters
 * are optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingAppendixAttachmentPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
{
    public Optional<IList<int>> AppendixIds { get; set; }
    /// <summary>
    /// Appendix numbers use a dedicated filter type here, while AppendixIds is a plain id list.
    /// </summary>
    public Optional<AppendixNumbersFilter> AppendixNumbers { get; set; }
    public required int Count { get; set; }
    public Optional<string> FileNamePattern { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
    public IList<AccountingAppendixAttachmentSortInfo> SortInfo { get; set; } = new List<AccountingAppendixAttachmentSortInfo>();
    public Optional<string> TitlePattern { get; set; }
}

/*
 * Paging request for recurring appendix templates. Only Count and Offset are required, and every
 * filter is Optional: the name pattern, draft ids, three BoolFilterOptions flags, the unit and the
 * period kinds. SortInfo is a plain list that the constructor creates empty.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetRecurringAppendixTemplatePageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public Optional<string> DisplayNamePattern { get; set; }
    public Optional<IList<int>> DraftIds { get; set; }
    /// <summary>
    /// This and the two other BoolFilterOptions filters are independent, so setting one constrains
    /// nothing about the others.
    /// </summary>
    public Optional<BoolFilterOptions> HasFailedOccurrences { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public Optional<BoolFilterOptions> IsPaused { get; set; }
    public Optional<BoolFilterOptions> IsRunAutomatically { get; set; }
    public required int Offset { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public Optional<IList<RecurringAppendixPeriodKind>> PeriodKinds { get; set; }
    public IList<RecurringAppendixTemplateSortInfo> SortInfo { get; set; }

    public GetRecurringAppendixTemplatePageRequest()
    {
        // SortInfo starts as an empty list rather than null, so sort entries can be appended
        // without allocating the list first. The setter can still replace it.
        SortInfo = new List<RecurringAppendixTemplateSortInfo>();
    }
}

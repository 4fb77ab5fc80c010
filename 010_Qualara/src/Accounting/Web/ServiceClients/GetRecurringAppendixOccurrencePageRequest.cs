/*
 * Paging request for recurring appendix occurrences. It combines a required Count and Offset with
 * Optional filters on occurrence date, unit, states, template ids and template display name
 * pattern. SortInfo is a plain list, not an Optional.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetRecurringAppendixOccurrencePageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    /// <summary>
    /// Uses DateTime rather than DateTimeOffset, so the bounds carry no offset.
    /// </summary>
    public Optional<Range<DateTime?>> OccurrenceDate { get; set; }
    public required int Offset { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public IList<RecurringAppendixOccurrenceSortInfo> SortInfo { get; set; }
    public Optional<IList<RecurringAppendixOccurrenceState>> States { get; set; }
    public Optional<string> TemplateDisplayNamePattern { get; set; }
    public Optional<IList<int>> TemplateIds { get; set; }

    public GetRecurringAppendixOccurrencePageRequest()
    {
        // SortInfo starts empty instead of null, so callers can add sort entries directly.
        SortInfo = new List<RecurringAppendixOccurrenceSortInfo>();
    }
}

/*
 * Paged request for appendices, in which Offset and Count are required. The id and number lists,
 * both alternative-number filters and the properties to load are optional. One
 * NullableStringValuesFilter applies to the appendix's own alternative numbers and the other to
 * those of its financial entries.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAppendixPageRequest : IRequest, IGetEntryPageRequestBase
{
    public Optional<NullableStringValuesFilter> AlternativeAppendixNumbersFilter { get; set; }

    /// <summary>
    /// The ids and numbers are held as List&lt;int&gt;, not IList&lt;int&gt; as in the other
    /// requests.
    /// </summary>
    public Optional<List<int>> AppendixIds { get; set; }

    public Optional<List<int>> AppendixNumbers { get; set; }

    public required int Count { get; set; }

    public Optional<NullableStringValuesFilter> FinancialEntriesAlternativeAppendixNumbersFilter { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }

    public Optional<AppendixProperties> PropertiesToLoad { get; set; }
}

/*
 * Collects paging, sorting and filter parameters for a page of sales order quotes. Count and
 * Offset are the only required members. Every filter is wrapped in Optional, while
 * IncludeOverallEntryCount is a plain nullable bool and SortInfo a concrete list. Through
 * ISalesOrdersPageBaseFilter it shares many filter names and types with the sales orders page
 * request.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Models;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderQuotesPageRequest : IRequest, IGetEntryPageRequestBase, ISalesOrdersPageBaseFilter
{
    public Optional<IList<int>> ContactPersonActorIds { get; set; }

    public required int Count { get; set; }

    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    public Optional<int> CustomerActorId { get; set; }

    public Optional<string> CustomerIdentificationPattern { get; set; }

    public Optional<IList<EavFieldValueFilter>> EavFieldValueFilters { get; set; }

    public Optional<string> EmailPattern { get; set; }

    public Optional<IList<int>> ExcludeIds { get; set; }

    public Optional<bool> ExcludeZeroTotal { get; set; }

    public bool? IncludeOverallEntryCount { get; set; } = null;

    public Optional<Range<int?>> NumericIdentifier { get; set; }

    public required int Offset { get; set; }

    public Optional<int> OperatorUserId { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    /// <summary>
    /// A StringFilter, while most other text filters in this request are plain pattern strings.
    /// </summary>
    public Optional<StringFilter> OriginalQuoteIdentifierFilter { get; set; }

    public Optional<IList<int>> ProductIds { get; set; }

    public Optional<IList<int>> ProductInstanceIds { get; set; }

    public Optional<string> ProductInstancePattern { get; set; }

    /// <summary>
    /// Typed SalesOrderQuoteProperties, unlike the SalesOrderProperties used by the sales orders
    /// page request.
    /// </summary>
    public Optional<SalesOrderQuoteProperties> PropertiesToLoad { get; set; }

    public Optional<IList<int>> RequestorActorIds { get; set; }

    public Optional<IList<int>> SalesOrderItemsStateIds { get; set; }

    public Optional<IList<SalesOrderPrebookedPaymentState>> SalesOrderPrebookedPaymentStates { get; set; }

    public Optional<IList<SalesOrderQuoteState>> SalesOrderQuoteStates { get; set; }

    public Optional<IList<int>> SalesOrderTypeIds { get; set; }

    public Optional<string> SearchPattern { get; set; }

    /// <summary>
    /// Uses SalesOrderSortInfo, the same sort type as the sales orders page request, and starts
    /// empty rather than null.
    /// </summary>
    public IList<SalesOrderSortInfo> SortInfo { get; set; } = new List<SalesOrderSortInfo>();

    public Optional<Range<decimal?>> Total { get; set; }

    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
}

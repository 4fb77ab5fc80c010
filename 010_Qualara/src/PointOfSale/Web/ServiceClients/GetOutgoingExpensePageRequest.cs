/*
 * Paged request for outgoing expenses, filtered by amount range, cash registers, creation time
 * range, description pattern and organizational units, with a list of sort entries.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class GetOutgoingExpensePageRequest
    : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
{
    public ApiContract.Optional<Range<decimal?>> Amount { get; set; }

    /// <summary>
    /// Typed as List&lt;int&gt;, unlike OrganizationalUnitIds, so callers must assign a concrete
    /// List rather than any IList.
    /// </summary>
    public ApiContract.Optional<List<int>> CashRegisterIds { get; set; }

    public required int Count { get; set; }

    public ApiContract.Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    public ApiContract.Optional<string> DescriptionPattern { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public ApiContract.Optional<IList<int>> OrganizationalUnitIds { get; set; }

    public IList<OutgoingExpenseSortInfo> SortInfo { get; set; } = [];
};

/*
 * Paging request for unsettled financial entries. Count, Offset and EntryKind are required, and
 * everything else is an Optional filter: the actor, appendix numbers, patterns, due date,
 * financial date bounds and units. SortInfo is a plain list created empty.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetUnsettledFinancialEntriesPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
{
    public Optional<int> ActorId { get; set; }
    public Optional<IList<int>> AppendixNumbers { get; set; }
    public required int Count { get; set; }
    public Optional<string> DescriptionPattern { get; set; }
    public Optional<NullableDateRangeFilter> DueDate { get; set; }
    public required EntryKind EntryKind { get; set; }
    /// <summary>
    /// FinancialDateFrom and FinancialDateTo are separate Optionals, so either bound can be given
    /// without the other.
    /// </summary>
    public Optional<System.DateTimeOffset> FinancialDateFrom { get; set; }
    public Optional<System.DateTimeOffset> FinancialDateTo { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public Optional<string> InvoiceIdentifierPattern { get; set; }
    public required int Offset { get; set; }
    /// <summary>
    /// This is typed as a concrete List, unlike the IList used for AppendixNumbers, so other IList
    /// implementations must be converted before assignment.
    /// </summary>
    public Optional<List<int>> OrganizationalUnitIds { get; set; }
    public IList<UnsettledEntriesSortInfo> SortInfo { get; set; }

    public GetUnsettledFinancialEntriesPageRequest()
    {
        // SortInfo starts empty rather than null, so callers can add entries without a null check.
        SortInfo = new List<UnsettledEntriesSortInfo>();
    }
}

/*
 * Paged query for outgoing payments. It takes a required Offset and Count, and Optional filters on
 * amount, batch id range, creation date range, export state, account and invoice text, ids,
 * organizational units and supplier.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetOutgoingPaymentsPageRequest : IRequest, IGetEntryPageRequestBase
{
    public Optional<decimal> Amount { get; set; }
    public Optional<Range<int?>> BatchId { get; set; }
    public required int Count { get; set; }
    public Optional<Range<DateTimeOffset?>> CreationDate { get; set; }
    public Optional<BoolFilterOptions> ExportedOptions { get; set; }
    public Optional<string?> FromAccountText { get; set; }
    public Optional<IList<int>> Ids { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public Optional<string?> InvoiceNumberText { get; set; }
    public required int Offset { get; set; }
    public Optional<List<int>> OrganizationalUnitIds { get; set; }
    /// <summary>
    /// Defaults to an empty list, so an unsorted request needs no assignment.
    /// </summary>
    public IList<OutgoingPaymentSortInfo> SortInfo { get; set; } = [];
    public Optional<int> Supplier { get; set; }
    public Optional<string?> ToAccountText { get; set; }
}

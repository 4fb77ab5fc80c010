/*
 * Request that counts appendix entries under a set of filters, none of them required, so a bare
 * request sets no filter. The filters mix id lists, string patterns, decimal ranges and date
 * bounds.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAppendixEntryCountRequest : IRequest
{
    public Optional<int> ActorId { get; set; }

    public Optional<string> AlternativeAppendixNumberPattern { get; set; }

    /// <summary>
    /// The range bounds are typed decimal?, so each bound of the amount, credit and debit ranges
    /// can hold null.
    /// </summary>
    public Optional<Range<decimal?>> AmountFilter { get; set; }

    public Optional<IList<int>> AppendixNumbers { get; set; }

    public Optional<AppendixAttachmentExistenceOptions> AttachmentsExistence { get; set; }

    public Optional<IList<int>> ContraFinancialAccountIds { get; set; }

    public Optional<Range<decimal?>> CreditFilter { get; set; }

    public Optional<Range<decimal?>> DebitFilter { get; set; }

    public Optional<int> DraftId { get; set; }

    /// <summary>
    /// DueDate uses a NullableDateRangeFilter, while the financial date limits below are given as
    /// two separate values.
    /// </summary>
    public Optional<NullableDateRangeFilter> DueDate { get; set; }

    public Optional<int> EndOfYearOperationId { get; set; }

    public Optional<IList<int>> EntryTypeIds { get; set; }

    public Optional<IList<int>> FinancialAccountIds { get; set; }

    /// <summary>
    /// The From and To limits are separate optionals rather than one range, so either end can be
    /// set without the other.
    /// </summary>
    public Optional<DateTimeOffset> FinancialDateFrom { get; set; }

    public Optional<DateTimeOffset> FinancialDateTo { get; set; }

    public Optional<string> InvoiceIdentifierPattern { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    public Optional<string> RequisitionNumberPattern { get; set; }
}

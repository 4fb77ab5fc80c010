/*
 * Filter for a page of actor financial summaries, with every criterion wrapped in Optional. The
 * criteria are appendix numbers or an alternative appendix number pattern, an invoice identifier
 * pattern, due date and financial date ranges, financial account and organizational unit ids, and
 * a booked state.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;
public class ActorFinancialSummaryPageFilter {
    public Optional<string> AlternativeAppendixNumberPattern { get; set; }
    public Optional<IList<int>> AppendixNumbers { get; set; }
    public Optional<NullableDateRangeFilter> DueDate { get; set; }
    public Optional<IReadOnlyList<int>> FinancialAccountIds { get; set; }
    /// <summary>
    /// FinancialDate is a Range over nullable DateTimeOffset, while DueDate is a
    /// NullableDateRangeFilter, so the two date criteria are built from different types.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> FinancialDate { get; set; }
    public Optional<string> InvoiceIdentifierPattern { get; set; }
    public Optional<BoolFilterOptions> IsBooked { get; set; }
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
}

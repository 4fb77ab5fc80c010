/*
 * Records one interest calculation for a financial entry: rate, period share, end of period,
 * remaining amount and computed interest. CreatedInfo holds the audit data. It also records
 * whether the record was aggregated and, optionally, the draft entry that booked the interest.
 */
using Qualara.Core.Contract.Api.Audit;
using System;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FinancialEntryInterestHistoricRecord Id={Id}")]
public class FinancialEntryInterestHistoricRecord
{
    public ModificationInfo CreatedInfo { get; set; }
    /// <summary>
    /// Starts null despite the non-nullable annotation; FinancialEntryId below holds the link even
    /// when this object is not loaded.
    /// </summary>
    public FinancialEntry FinancialEntry { get; set; } = default!;
    public int FinancialEntryId { get; set; }
    public int Id { get; set; }
    public decimal InterestAmount { get; set; }
    public DraftEntry? InterestDraftEntry { get; set; }
    public DateTimeOffset InterestPeriodEndDate { get; set; }
    public decimal InterestPeriodShare { get; set; }
    public decimal InterestRate { get; set; }
    public bool IsAggregated { get; set; }
    public decimal RemainingAmount { get; set; }
}

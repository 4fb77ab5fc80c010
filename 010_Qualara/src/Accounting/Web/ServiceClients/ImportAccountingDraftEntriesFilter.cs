/*
 * Filter for import draft entries in which every property is an Optional that is not required. It
 * covers a decimal range, a description pattern, a financial date range and three
 * BoolFilterOptions flags.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Accounting.Web.ServiceClients;

public class ImportAccountingDraftEntriesFilter
{
    public Optional<Range<decimal?>> Amount { get; set; }
    public Optional<string> DescriptionPattern { get; set; }
    public Optional<Range<DateTimeOffset?>> FinancialDate { get; set; }
    public Optional<BoolFilterOptions> IsMatched { get; set; }
    public Optional<BoolFilterOptions> IsProcessed { get; set; }
    public Optional<BoolFilterOptions> IsRemovedFromBank { get; set; }
}

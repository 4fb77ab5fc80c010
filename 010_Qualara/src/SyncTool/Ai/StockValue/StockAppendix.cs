/*
 * Immutable records for a stock appendix: a numbered result with a settlement-family flag, a total
 * value, a read-only list of entry lines, a note and an error text.
 */
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Qualara.Core.Config;

namespace Qualara.SyncTool.Ai.StockValue
{
    /// <summary>
    /// Count, cost price and value are separate decimals, and none is computed from the others
    /// here.
    /// </summary>
    public sealed record StockAppendixEntryLine(
        string ProductIdentifier,
        string Variant,
        string Serial,
        string Location,
        decimal Count,
        decimal CostPrice,
        decimal Value,
        string Kind,
        string SourceType,
        string StockDate,
        bool HasFinancialDate,
        string Description);

    public sealed record StockAppendixResult(
        int AppendixNumber,
        bool IsSettlementFamily,
        decimal TotalValue,
        IReadOnlyList<StockAppendixEntryLine> Entries,
        string Note,
        string Error);
}

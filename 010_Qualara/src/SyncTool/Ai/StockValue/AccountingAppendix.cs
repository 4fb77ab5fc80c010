/*
 * Immutable records for an accounting appendix: a numbered result with a total amount, a read-only
 * list of entry lines, a note and an error text.
 */
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Qualara.Core.Config;

namespace Qualara.SyncTool.Ai.StockValue
{
    /// <summary>
    /// Amount is the only numeric member; the financial date and serial are held as strings.
    /// </summary>
    public sealed record AccountingAppendixEntryLine(
        string AccountNumber,
        string AccountName,
        decimal Amount,
        string SourceType,
        string Description,
        string FinancialDate,
        string Serial);

    public sealed record AccountingAppendixResult(
        int AppendixNumber,
        decimal TotalAmount,
        IReadOnlyList<AccountingAppendixEntryLine> Entries,
        string Note,
        string Error);
}

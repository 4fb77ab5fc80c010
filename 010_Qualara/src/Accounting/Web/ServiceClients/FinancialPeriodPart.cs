/*
 * Describes one part of a financial period, with its own dates and closed flag. PeriodId
 * identifies the parent, and Period may hold the parent object.
 */
using System;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FinancialPeriodPart {Id} {StartDate}-{EndDate} Closed={IsClosed}")]
public class FinancialPeriodPart
{
    public string DisplayName { get; set; }
    public DateTimeOffset EndDate { get; set; }
    public int Id { get; set; }
    public bool IsClosed { get; set; }
    /// <summary>
    /// null! leaves the back-reference null until the parent is attached.
    /// </summary>
    public FinancialPeriod Period { get; set; } = null!;
    public int PeriodId { get; set; }
    public DateTimeOffset StartDate { get; set; }
}

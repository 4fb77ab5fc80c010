/*
 * Describes a financial period between two dates and its split kind. Parts starts empty. Each part
 * points back here through Period and PeriodId, so the two types form a cycle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FinancialPeriod {Id} {StartDate}-{EndDate}")]
public class FinancialPeriod
{
    public DateTimeOffset EndDate { get; set; }
    public int Id { get; set; }
    public FinancialPeriodKind Kind { get; set; }
    public IList<FinancialPeriodPart> Parts { get; set; } = new List<FinancialPeriodPart>();
    public FinancialPeriodSplitKind SplitKind { get; set; }
    public DateTimeOffset StartDate { get; set; }
}

/*
 * Holds the accounting years and finds the one covering a given moment.
 */
using Qualara.Core.Util;

namespace Qualara.EconomicClient.Models;

public record EconomicAccountingYearsModel(IReadOnlyList<EconomicAccountingYear> AccountingYears)
{
    private readonly IReadOnlyList<EconomicAccountingYear> _accountingYears = AccountingYears;

    public IReadOnlyList<EconomicAccountingYear> AccountingYears
    {
        get => _accountingYears;
        init => _accountingYears = value;
    }

    /// <summary>
    /// Checks the moment against the DateUtils day start of FromDate and day end of ToDate; the
    /// first year in list order that matches wins, and null means none does.
    /// </summary>
    public EconomicAccountingYear? GetEconomicAccountingYear(DateTimeOffset dateTimeOffset)
    {
        return AccountingYears.FirstOrDefault(year => 
            DateUtils.GetStartOfDay(year.FromDate) <= dateTimeOffset && 
            DateUtils.GetEndOfDay(year.ToDate) >= dateTimeOffset);
    }
}

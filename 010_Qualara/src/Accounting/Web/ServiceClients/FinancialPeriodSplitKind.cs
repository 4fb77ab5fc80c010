/*
 * Kinds of period split. None is 1, so a value of zero matches no member.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum FinancialPeriodSplitKind
    {
        None = 1,
        Months,
        Quarters
    }
}

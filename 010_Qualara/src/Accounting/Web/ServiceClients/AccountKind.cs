/*
 * Account kinds; the values run 1 to 5 in the order declared.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AccountKind
    {
        Heading = 1,
        SumFrom,
        SumInterval,
        ProfitAndLoss,
        BalanceSheet
    }
}

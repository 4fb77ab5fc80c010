/*
 * Row kinds in a balance report layout: text, sum, group sum and account.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum BalanceReportLayoutRowKind
{
    Text = 1,
    Sum = 2,
    GroupSum = 3,
    Account = 4,
}

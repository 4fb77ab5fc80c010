/*
 * Groups the profit-and-loss and status account types into one shared list named Financial.
 */
namespace Qualara.EconomicClient.Models;

public static class EconomicAccountTypes
{
    public static IList<EconomicAccountType> Financial = new List<EconomicAccountType>()
        { EconomicAccountType.ProfitAndLoss, EconomicAccountType.Status };
}

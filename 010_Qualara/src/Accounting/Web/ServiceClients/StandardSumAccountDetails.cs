/*
 * Gives the from and to account numbers of a sum account, and each of them is nullable.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class StandardSumAccountDetails
{
    public int? SumAccountFromNumber { get; set; }
    public int? SumAccountToNumber { get; set; }
}

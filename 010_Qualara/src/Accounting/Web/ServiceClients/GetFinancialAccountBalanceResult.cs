/*
 * Result holding one decimal balance, zero when never assigned.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialAccountBalanceResult
    {
        public decimal Balance { get; set; }
    }
}

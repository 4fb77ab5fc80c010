/*
 * Result holding a single decimal Amount, which is zero until it is set.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetAppendixSumAmountResult
{
    public decimal Amount { get; set; }
}

/*
 * Pairs an optional credit limit with a flag to inherit the category's value instead.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class CreditLimitOverrideMode
{
    public decimal? CreditLimit { get; set; }

    public bool InheritFromCategory { get; set; }
}

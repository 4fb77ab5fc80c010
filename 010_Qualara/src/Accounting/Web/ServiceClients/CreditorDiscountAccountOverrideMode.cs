/*
 * Either a specific discount account id or a flag to inherit the category's account.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class CreditorDiscountAccountOverrideMode
{
    public int? DiscountAccountId { get; set; }

    public bool InheritFromCategory { get; set; }
}

/*
 * Pairs a nullable account id with a flag for inheriting from the category.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AccountOverrideMode {
    public int? AccountId { get; set; }
    public bool InheritFromCategory { get; set; }
}

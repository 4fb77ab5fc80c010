/*
 * Pairs an actor count with the system name of an accounting category.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingCategoryActorInfo {
    public int ActorCount { get; set; }
    public string CategorySystemName { get; set; }
}

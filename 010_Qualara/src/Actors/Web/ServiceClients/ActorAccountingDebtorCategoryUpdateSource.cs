/*
 * Carries a new debtor category system name for one actor in one organizational unit.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorAccountingDebtorCategoryUpdateSource
{
  public int ActorId { get; set; }
  public string DebtorCategorySystemName { get; set; }
  public int OrganizationalUnitId { get; set; }
}

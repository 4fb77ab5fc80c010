/*
 * Carries a new creditor category system name for one actor in one organizational unit.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorAccountingCreditorCategoryUpdateSource
{
  public int ActorId { get; set; }
  public string CreditorCategorySystemName { get; set; }
  public int OrganizationalUnitId { get; set; }
}

/*
 * Carries a non-nullable booked total for one actor in one organizational unit.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorAccountingTotalBookedAmountUpdateSource
{
  public decimal AccountingTotalBookedAmount { get; set; }
  public int ActorId { get; set; }
  public int OrganizationalUnitId { get; set; }
}

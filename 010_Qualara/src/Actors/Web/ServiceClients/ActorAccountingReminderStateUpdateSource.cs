/*
 * Carries a reminder kind and an optional MinimumReminderDate for one actor in one unit; unlike in
 * the accounting record, the kind is not nullable.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorAccountingReminderStateUpdateSource
{
  public int ActorId { get; set; }
  public ActorCurrentReminderKind CurrentReminderKind { get; set; }
  public DateTimeOffset? MinimumReminderDate { get; set; }
  public int OrganizationalUnitId { get; set; }
}

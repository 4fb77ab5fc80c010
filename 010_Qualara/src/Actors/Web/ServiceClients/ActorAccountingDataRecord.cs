/*
 * Holds an actor's accounting state for one organizational unit: the booked total, category names,
 * reminder kind and dates.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorAccountingDataRecord Id={Id}")]
public class ActorAccountingDataRecord
{
  public decimal? AccountingTotalBookedAmount { get; set; }
  public int ActorId { get; set; }
  public string CreditorCategorySystemName { get; set; }
  public ActorCurrentReminderKind? CurrentReminderKind { get; set; }
  public string DebtorCategorySystemName { get; set; }

  public int Id { get; set; }

  public DateTimeOffset? LatestFinancialEntryDate { get; set; }
  public DateTimeOffset? MinimumReminderDate { get; set; }

  /// <summary>
  /// Because this member is required, object initializers must set OrganizationalUnitId, while
  /// ActorId and Id have no such rule.
  /// </summary>
  public required int OrganizationalUnitId { get; set; }
}

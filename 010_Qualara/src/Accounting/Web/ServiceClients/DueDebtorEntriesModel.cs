/*
 * Row describing one due debtor entry for reminder handling: the amount and remaining amount, the
 * initial and current due dates, the reminder state, and the related actor, account and
 * organizational unit.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DueDebtorEntriesModel
{
    public int ActorId { get; set; }
    public string AlternativeAppendixNumber { get; set; }
    public decimal Amount { get; set; }
    public int AppendixNumber { get; set; }
    public DateTimeOffset CurrentDueDate { get; set; }
    public EntriesCurrentReminderKind CurrentReminderKind { get; set; }
    public int FinancialAccountId { get; set; }
    public DateTimeOffset FinancialDate { get; set; }
    public bool HasLaterUnsettledPayment { get; set; }
    public DateTimeOffset InitialDueDate { get; set; }
    public string InvoiceIdentifier { get; set; }
    /// <summary>
    /// Null when no last reminder kind is recorded, unlike CurrentReminderKind, which is
    /// non-nullable.
    /// </summary>
    public DebtorReminderKind? LastReminderKind { get; set; }
    public int MaxEntryId { get; set; }
    public int MetadataRecordId { get; set; }
    /// <summary>
    /// Null when no next reminder date is set.
    /// </summary>
    public DateTimeOffset? NextReminderDate { get; set; }
    public int OrganizationalUnitId { get; set; }
    public decimal RemainingAmount { get; set; }
}

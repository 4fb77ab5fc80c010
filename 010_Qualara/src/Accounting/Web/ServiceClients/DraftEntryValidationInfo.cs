
/*
 * Flat snapshot of the draft entry fields used for validation, keyed by DraftEntryId: account and
 * source account numbers, actor, amount, appendix number, entry kind, financial date, closing kind
 * and organizational unit.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DraftEntryValidationInfo
{
    public int? AccountNumber { get; set; }

    public int? ActorId { get; set; }

    public decimal Amount { get; set; }

    public int AppendixNo { get; set; }

    public ClosingEntryKind? ClosingEntryKind { get; set; }

    public string Description { get; set; }

    public int DraftEntryId { get; set; }

    public EntryKind EntryTypeKind { get; set; }

    public DateTimeOffset FinancialDate { get; set; }

    public int? OrganizationalUnitId { get; set; }

    public int? SourceFinancialAccountNumber { get; set; }
}

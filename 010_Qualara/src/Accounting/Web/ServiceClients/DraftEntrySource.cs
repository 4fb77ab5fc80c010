/*
 * Describes a draft entry to generate, naming accounts by financial account number instead of by
 * id or object. The appendix comes from an AppendixSource, and VAT is given by an optional
 * CustomVatTypeId and the IsExemptVat flag. The constructor starts both lists empty, so callers
 * can add settlements and reasons without null checks.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Unlike most classes here, the debugger display names members as plain strings, so a rename must
/// update it by hand.
/// </summary>
[DebuggerDisplay("FinancialAccountNumber={FinancialAccountNumber}/Amount={Amount}/EntryKind={EntryKind}/ActorId={ActorId}/CustomVatTypeId={CustomVatTypeId}")]
public class DraftEntrySource
{
    public int? ActorId { get; set; }

    public AccountingAllocationKind? AllocationKind { get; set; }

    public string AlternativeAppendixNumber { get; set; }
    
    public decimal Amount { get; set; }
    
    public AppendixSource AppendixSource { get; set; }
    
    public ClosingEntryKind? ClosingEntryKind { get; set; }

    /// <summary>
    /// The contra account, like the main one, is a nullable account number rather than an id.
    /// </summary>
    public int? ContraFinancialAccountNumber { get; set; }

    public CurrencyEntryInfo Currency { get; set; }

    public int? CustomVatTypeId { get; set; }
    
    /// <summary>
    /// Description of the entry that may be derived from the EntryType
    /// </summary>
    public string Description { get; set; }
    
    public DateTimeOffset? DueDate { get; set; }

    public EntryKind EntryKind { get; set; }
    
    public FinancialEntryExternalReference ExternalReference { get; set; }

    public int? FinancialAccountNumber { get; set; }

    public DateTimeOffset FinancialDate { get; set; }
    
    public string InvoiceIdentifier { get; set; }
    
    /// <summary>
    /// Indicates whether VAT shall be exempt for the DraftEntry
    /// </summary>
    public bool IsExemptVat { get; set; }
    
    public bool IsProtected { get; set; }

    public bool IsVatEntry { get; set; }

    public int? OrganizationalUnitId { get; set; }

    /// <summary>
    /// Related planned settlements
    /// </summary>
    public IList<DraftEntrySourcePlannedSettlement> PlannedSettlements { get; set; }

    public ProductInstanceEntryKind? ProductInstanceEntryKind { get; set; }

    public int? ProductInstanceId { get; set; }

    public string ProductInstanceSerialNumber { get; set; }

    public IList<DraftEntrySourceReasonReference> Reasons { get; set; }

    public int? RelatedProductInstanceId { get; set; }

    /// <summary>
    /// This is also a number here, whereas DraftEntry keeps the source account as an IAccount.
    /// </summary>
    public int? SourceFinancialAccountNumber { get; set; }

    public DraftEntrySuppressedValidation SuppressedValidation { get; set; }

    public DraftEntrySource()
    {
        PlannedSettlements = new List<DraftEntrySourcePlannedSettlement>();
        Reasons = new List<DraftEntrySourceReasonReference>();
    }
}

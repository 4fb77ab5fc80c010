using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// A single draft booking line, shown in the debugger by account number, amount, entry kind, actor
/// and VAT type.
/// </summary>
[DebuggerDisplay("FinancialAccountNumber={" + nameof(Account) + "?." + nameof(FinancialAccount.Number) + "}/Amount={" + nameof(Amount) + "}/EntryKind={" + nameof(EntryType) + "." + nameof(EntryType.Kind) + "}/ActorId={" + nameof(ActorId) + "}/VatType={" + nameof(VatType) + "?." + nameof(VatType.Id) + "}")]
public class DraftEntry
{
    /// <summary>
    /// Related FinancialAccount
    /// </summary>
    public FinancialAccount Account { get; set; }

    /// <summary>
    /// Customer/Supplier - if divergent from the default embedded into the account
    /// </summary>
    public int? ActorId { get; set; }

    public AccountingAllocationKind? AllocationKind { get; set; }

    public string AlternativeAppendixNumber { get; set; }

    public decimal Amount { get; set; }

    /// <summary>
    /// Related Appendix to which the DraftEntry belongs
    /// </summary>
    public Appendix Appendix { get; set; }

    public BookingOperation BookingOperation { get; set; }

    public bool CanBeDeleted { get; set; }

    public bool CanBeEdited { get; set; }

    public ClosingEntryKind? ClosingEntryKind { get; set; }

    /// <summary>
    /// The contra account for the entry; ContraEntryType describes the kind of the opposite side.
    /// </summary>
    public FinancialAccount ContraAccount { get; set; }

    public EntryType ContraEntryType { get; set; }

    public DateTimeOffset CreatedAt { get; set; }

    public int CreatedBy { get; set; }

    public CurrencyEntryInfo Currency { get; set; }

    /// <summary>
    /// Description of the booking. Will be used in booking generation as «Text» for the financial transactions
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Related Draft to which the entry belongs
    /// </summary>
    public Draft Draft { get; set; }

    /// <summary>
    /// Null when the entry was not created from a draft entry source.
    /// </summary>
    public int? DraftEntrySourceId { get; set; }

    /// <summary>
    /// Related Draft to which the entry belongs
    /// </summary>
    public int DraftId { get; set; }

    public DateTimeOffset? DueDate { get; set; }

    public EndOfYearOperation EndOfYearOperation { get; set; }

    /// <summary>
    /// Related EntryType
    /// </summary>
    public EntryType EntryType { get; set; }

    public FinancialEntryExternalReference ExternalReference { get; set; }

    public DateTimeOffset FinancialDate { get; set; }

    public List<FinancialEntry> FinancialEntries { get; set; }

    public int Id { get; set; }

    public string InvoiceIdentifier { get; set; }

    /// <summary>
    /// Set when the amount was edited by hand instead of being derived.
    /// </summary>
    public bool IsAmountChangedManually { get; set; }

    public bool IsContraEntryTypeActorRelated { get; set; }

    /// <summary>
    /// CanBeEdited, IsEditingUnlocked and IsProtected together control whether the entry may be
    /// changed.
    /// </summary>
    public bool IsEditingUnlocked { get; set; }

    public bool IsProtected { get; set; }

    public bool IsSystem { get; set; }

    public bool IsVatEntry { get; set; }

    /// <summary>
    /// The ID of the associated OrganizationalUnit
    /// </summary>
    public int? OrganizationalUnitId { get; set; }

    /// <summary>
    /// Keeps the first due date so that a later change to DueDate can be compared against it.
    /// </summary>
    public DateTimeOffset? OriginalDueDate { get; set; }

    /// <summary>
    /// Related planned settlements
    /// </summary>
    public List<DraftEntryPlannedSettlement> PlannedSettlements { get; set; }

    public ProductInstanceEntryKind? ProductInstanceEntryKind { get; set; }

    public int? ProductInstanceId { get; set; }

    public string ProductInstanceSerialNumber { get; set; }

    /// <summary>
    /// The reasons (MetadataRecords/Processes/Reports) that caused creating/updating of the DraftEntry
    /// </summary>
    public IList<DraftEntryReasonReference> Reasons { get; set; }

    public int? RelatedProductInstanceId { get; set; }

    public string RequisitionNumber { get; set; }

    /// <summary>
    /// Stores the FinancialAccount from which the Appendix originated. This is useful if while processing multiple Drafts simultaneously
    /// an inter-draft-correlation between the Drafts must be defined
    /// </summary>
    public IAccount SourceFinancialAccount { get; set; }

    /// <summary>
    /// Validations that are switched off for this entry.
    /// </summary>
    public DraftEntrySuppressedValidation SuppressedValidation { get; set; }

    /// <summary>
    /// The result of validating the appendix against its date.
    /// </summary>
    public DraftEntryValidationResult ValidationResult { get; set; }

    /// <summary>
    /// The VatType that shall be booked with the DraftEntry
    /// </summary>
    public VatType VatType { get; set; }

    public DraftEntry()
    {
        // Collections start empty, so a new entry has no financial entries, settlements or
        // reasons, and never null.
        FinancialEntries = new List<FinancialEntry>();
        PlannedSettlements = new List<DraftEntryPlannedSettlement>();
        Reasons = new List<DraftEntryReasonReference>();
    }
}

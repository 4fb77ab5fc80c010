/*
 * Input for creating one draft entry. Seven members are required: account id, amount, appendix
 * number, description, entry type kind, financial date and organizational unit. Every other member
 * is an Optional<T>, so callers supply only the values they need.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;


public class DraftEntryCreateSource
{
    /// <summary>
    /// The account is given by id here, whereas DraftEntrySource uses account numbers.
    /// </summary>
    public required int AccountId { get; set; }
    
    public Optional<int> ActorId { get; set; }

    public Optional<AccountingAllocationKind> AllocationKind { get; set; }

    public Optional<string> AlternativeAppendixNumber { get; set; }

    public required decimal Amount { get; set; }

    public required int AppendixNo { get; set; }

    public Optional<ClosingEntryKind> ClosingEntryKind { get; set; }

    public Optional<int> ContraAccountId { get; set; }

    public Optional<EntryKind> ContraEntryTypeKind { get; set; }

    /// <summary>
    /// FCY currency information if divergent from the default conversion of the Evolution-base currency...
    /// </summary>
    public Optional<CurrencyEntryInfo> Currency { get; set; }

    public required string Description { get; set; }

    public Optional<DateTimeOffset> DueDate { get; set; }

    /// <summary>
    /// The entry type is given as an EntryKind, not as an EntryType object as on DraftEntry.
    /// </summary>
    public required EntryKind EntryTypeKind { get; set; }

    public required DateTimeOffset FinancialDate { get; set; }

    public Optional<string> InvoiceIdentifier { get; set; }

    public Optional<bool> IsAmountChangedManually { get; set; }

    /// <summary>
    /// Required here, though it is nullable on DraftEntry.
    /// </summary>
    public required int OrganizationalUnitId { get; set; }

    /// <summary>
    /// Settlements use the short source shape of an amount and an entry id only.
    /// </summary>
    public Optional<IList<DraftEntryPlannedSettlementSource>> PlannedSettlements { get; set; }

    public Optional<ProductInstanceEntryKind> ProductInstanceEntryKind { get; set; }

    public Optional<int> ProductInstanceId { get; set; }

    public Optional<string> ProductInstanceSerialNumber { get; set; }

    public Optional<string> RequisitionNumber { get; set; }

    public Optional<bool> SkipAppendixNumberValidation { get; set; }
    
    public Optional<int> VatTypeId { get; set; }
    
}

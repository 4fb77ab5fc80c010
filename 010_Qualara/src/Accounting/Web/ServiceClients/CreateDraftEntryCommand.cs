/*
 * Command that creates a single draft entry and returns an int. Account, amount, appendix number,
 * description, draft, entry kind, financial date and organizational unit are required. Every other
 * member, from actor and contra account to VAT type and planned settlements, is wrapped in
 * Optional, so callers set only the parts that apply.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateDraftEntryCommand : ICommandWithResult<int>
    {
        public required int AccountId { get; set; }
        public Optional<int> ActorId { get; set; }
        public Optional<AccountingAllocationKind> AllocationKind { get; set; }
        public Optional<string> AlternativeAppendixNumber { get; set; }
        /// <summary>
        /// A plain decimal with no currency attached. Currency details sit in the separate Optional
        /// Currency member of type CurrencyEntryInfo.
        /// </summary>
        public required decimal Amount { get; set; }
        public required int AppendixNo { get; set; }
        public Optional<ClosingEntryKind> ClosingEntryKind { get; set; }
        public Optional<int> ContraAccountId { get; set; }
        public Optional<EntryKind> ContraEntryTypeKind { get; set; }
        public Optional<CurrencyEntryInfo> Currency { get; set; }
        public required string Description { get; set; }
        public required int DraftId { get; set; }
        public Optional<DateTimeOffset> DueDate { get; set; }
        public required EntryKind EntryTypeKind { get; set; }
        public required DateTimeOffset FinancialDate { get; set; }
        public Optional<string> InvoiceIdentifier { get; set; }
        public Optional<bool> IsAmountChangedManually { get; set; }
        public required int OrganizationalUnitId { get; set; }
        /// <summary>
        /// Optional wraps a list here, so the member can stay unset or be set to a list, whether
        /// empty or not.
        /// </summary>
        public Optional<IList<DraftEntryPlannedSettlementSource>> PlannedSettlements { get; set; }
        public Optional<ProductInstanceEntryKind> ProductInstanceEntryKind { get; set; }
        public Optional<int> ProductInstanceId { get; set; }
        public Optional<string> ProductInstanceSerialNumber { get; set; }
        public Optional<string> RequisitionNumber { get; set; }
        public Optional<bool> SkipAppendixNumberValidation { get; set; }
        public Optional<int> VatTypeId { get; set; }
    }
}

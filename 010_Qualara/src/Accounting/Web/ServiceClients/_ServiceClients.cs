/*
 * Declares the property-only contracts the accounting web service clients exchange: imported draft
 * entries and their matches, match candidates with filter, sort and page shapes, payment option
 * and interest requisition records, InventioIt integration settings, and request and command
 * shapes for uniqueness checks, lookups and imports. No type has methods. Relations usually appear
 * twice, as a navigation property and as an integer id, so a caller can send or read either one.
 * Persisted records carry a CreatedInfo and UpdatedInfo pair. Criteria that a caller may leave out
 * are wrapped in Optional<T>.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Joins one draft-entries match to one financial entry. MatchId and FinancialEntryId hold the
/// keys, while Match and FinancialEntry are nullable and may be absent when only the ids are
/// filled. DebuggerDisplay changes only how an instance appears in the debugger.
/// </summary>
[DebuggerDisplay("ImportAccountingDraftEntriesMatchToFinancialEntry Id={Id}")]
public class ImportAccountingDraftEntriesMatchToFinancialEntry
{
	/// <summary>
	/// The `= default!` initializer only silences the nullable warning. A new instance still holds
	/// null here until a caller or deserializer assigns it, despite the non-nullable type.
	/// </summary>
	public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; } = default!;

	public FinancialEntry? FinancialEntry { get; set; }

	public int FinancialEntryId { get; set; }

	public int Id { get; set; }

	public ImportAccountingDraftEntriesMatch? Match { get; set; }

	public int MatchId { get; set; }

	public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; } = default!;
}

/// <summary>
/// Nullable, so a result can carry no duplicate draft entry id at all.
/// </summary>
public class ImportAccountingDraftEntriesProcessedDuplicateInfo
{
	public int? DuplicateDraftEntryId { get; set; }
}

/// <summary>
/// One imported line of a draft. AccountNumber and OrganizationalUnitId are nullable, while Amount,
/// FinancialDate and SequenceNumber are always present as value types.
/// </summary>
[DebuggerDisplay("ImportAccountingDraftEntry Id={Id}")]
public class ImportAccountingDraftEntry
{
	public int? AccountNumber { get; set; }

	public decimal Amount { get; set; }

	public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; } = default!;

	public string? Description { get; set; }

	/// <summary>
	/// Non-null by declaration, unlike MatchRelation below, which stays null when the entry has no
	/// match relation.
	/// </summary>
	public DraftEntry DraftEntry { get; set; } = default!;

	public DateTimeOffset FinancialDate { get; set; }

	/// <summary>
	/// HasCreatedQualaraEntry, IsProcessed and IsReadyForProcessing are independent flags. Nothing
	/// in this class stops combinations such as processed but not ready.
	/// </summary>
	public bool HasCreatedQualaraEntry { get; set; }

	public int Id { get; set; }

	public bool IsProcessed { get; set; }

	public bool IsReadyForProcessing { get; set; }

	public ImportAccountingDraftEntryToMatch? MatchRelation { get; set; }

	public int? OrganizationalUnitId { get; set; }

	public string? OriginalText { get; set; }

	/// <summary>
	/// Null when no removal time is recorded. Otherwise it is an offset-aware timestamp.
	/// </summary>
	public DateTimeOffset? RemovedFromBankAt { get; set; }

	public int SequenceNumber { get; set; }

	public string? UniversalIdentifier { get; set; }

	public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; } = default!;
}

/// <summary>
/// Both members are required, so an object initializer that omits either one fails to compile.
/// </summary>
public class ImportAccountingDraftEntrySortInfo
{
	public required ImportAccountingDraftEntrySortProperty Property { get; set; }
	public required Qualara.Core.Contract.Api.SortDirection SortDirection { get; set; }
}

/// <summary>
/// Join record between a draft entry and a match. Only the match side has an id property here, so
/// the draft entry is reachable only through DraftEntry.
/// </summary>
[DebuggerDisplay("ImportAccountingDraftEntryToMatch Id={Id}")]
public class ImportAccountingDraftEntryToMatch
{
	public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; } = default!;

	public ImportAccountingDraftEntry DraftEntry { get; set; } = default!;

	public int Id { get; set; }

	public ImportAccountingDraftEntriesMatch Match { get; set; } = default!;

	public int MatchId { get; set; }

	public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; } = default!;
}

/// <summary>
/// Summary of one draft. EntriesCount is a plain count carried beside the full Draft object, so it
/// is not computed from it here.
/// </summary>
public class ImportAccountingDraftInfo
{
	public ImportAccountingDraftAiiaState AiiaState { get; set; }

	public ImportAccountingDraft Draft { get; set; } = default!;

	public int EntriesCount { get; set; }

	public int Id { get; set; }
}

public class ImportAccountingDraftNotMatchedAmount
{
	public decimal NotMatchedAmount { get; set; }
}

/// <summary>
/// The empty collection initializer means AccountNumbers is never null on a newly built instance.
/// </summary>
public class ImportAccountingDraftPendingAccounts
{
	public IList<int> AccountNumbers { get; set; } = [];
}

/// <summary>
/// One row offered for matching. Every member except IsMatched and Matches is required, and Matches
/// starts as an empty list, so a fresh candidate lists no matches until they are added.
/// </summary>
public class ImportAccountingMatchCandidate
{
	public required decimal Amount { get; set; }

	public required string Description { get; set; }

	public required int FinancialAccountNumber { get; set; }

	public required DateTimeOffset FinancialDate { get; set; }

	public bool IsMatched { get; set; }

	public required ImportAccountingMatchCandidateKey Key { get; set; }
	public List<ImportAccountingDraftEntriesMatch> Matches { get; set; } = [];

	public required int? OrganizationalUnitId { get; set; }
}

/// <summary>
/// Both ids are nullable next to Kind. The class itself does not enforce which id must be set for a
/// given Kind.
/// </summary>
public class ImportAccountingMatchCandidateKey
{
	public int? DraftEntryId { get; set; }

	public int? FinancialEntryId { get; set; }

	public ImportAccountingMatchCandidateKind Kind { get; set; }
}

public class ImportAccountingMatchCandidatePosition
{
	/// <summary>
	/// Nullable, so a position can be returned without an index.
	/// </summary>
	public int? Index { get; set; }
}

/// <summary>
/// DraftId is a plain int and is always sent. Every other criterion is Optional, and the Range
/// element types are themselves nullable.
/// </summary>
public class ImportAccountingMatchCandidatesFilter
{
	public Qualara.Core.Contract.Api.Optional<int> AccountNumber { get; set; }

	public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<decimal?>> Amount { get; set; }

	public Qualara.Core.Contract.Api.Optional<string> DescriptionPattern { get; set; }

	public int DraftId { get; set; }

	public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> FinancialDate { get; set; }

	public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsMatched { get; set; }

	/// <summary>
	/// An integer number of days, wrapped in Optional like the other criteria.
	/// </summary>
	public Qualara.Core.Contract.Api.Optional<int> ThresholdInDays { get; set; }
}

/// <summary>
/// One page of candidates. OverallEntryCount is nullable, so a page can omit the total count.
/// </summary>
public class ImportAccountingMatchCandidatesPage : Qualara.Core.Contract.Api.Response.Result.IPageResult<ImportAccountingMatchCandidate>
{
	public IList<ImportAccountingMatchCandidate> Entries { get; set; } = [];

	public int? OverallEntryCount { get; set; }
}

public class ImportAccountingMatchCandidatesSortInfo
{
	public required ImportAccountingMatchCandidatesSortProperty Property { get; set; }
	public required Qualara.Core.Contract.Api.SortDirection SortDirection { get; set; }
}

/// <summary>
/// Pairs a parsed column's position with its header text. ColumnName is nullable for columns
/// without a header.
/// </summary>
public class ImportAccountingParsedColumnHeader
{
	public int ColumnIndex { get; set; }

	public string? ColumnName { get; set; }
}

/// <summary>
/// Assigns a kind to the column at ColumnIndex. ColumnIndex is the key that links this type to
/// ImportAccountingParsedColumnValue.
/// </summary>
public class ImportAccountingParsedColumnToKind
{
	public int ColumnIndex { get; set; }

	public ImportAccountingParsedColumnKind Kind { get; set; }
}

/// <summary>
/// One cell of a parsed row. Value is nullable, so an empty cell can be carried as null.
/// </summary>
public class ImportAccountingParsedColumnValue
{
	public int ColumnIndex { get; set; }

	public string? Value { get; set; }
}

/// <summary>
/// One parsed row, holding cells keyed by ColumnIndex rather than by list position.
/// </summary>
public class ImportAccountingParsedEntry
{
	public IList<ImportAccountingParsedColumnValue> ColumnValues { get; set; } = [];
}

/// <summary>
/// Imports parsed rows into a draft. For example, if Columns maps index 0 to one kind and index 2
/// to another, a row whose ColumnValues hold indexes 0 and 2 gets each value's kind from the
/// matching ColumnIndex. Culture is the only member that is not required.
/// </summary>
public class ImportAccountingToDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand
{
	public required int AccountNumber { get; set; }

	public required IList<ImportAccountingParsedColumnToKind> Columns { get; set; }

	public Qualara.Core.Contract.Api.Optional<string> Culture { get; set; }

	public required int DraftId { get; set; }

	public required IList<ImportAccountingParsedEntry> Entries { get; set; }
}

/// <summary>
/// Unlike the candidates filter, FinancialDateRange is required, and its Range element type is a
/// non-nullable DateTimeOffset.
/// </summary>
public class ImportAiiaAccountingToDraftCommand : Qualara.Core.Contract.Api.Commands.ICommand
{
	public required int AccountNumber { get; set; }

	public required Qualara.Core.Contract.Api.Range<DateTimeOffset> FinancialDateRange { get; set; }

	public required int ImportAccountingDraftId { get; set; }
}

/// <summary>
/// Message listing imported entry ids. EntryIds is required and read-only. EventType, SenderModule
/// and Tenant use `default!`, so they are null until assigned.
/// </summary>
public class ImportedAccountingDraftEntriesMessage : Qualara.Core.Contract.Api.Messaging.IMessage
{
	public DateTimeOffset CreatedAt { get; set; }

	public required IReadOnlyList<int> EntryIds { get; set; }

	public string EventType { get; set; } = default!;

	public string SenderModule { get; set; } = default!;

	public int SerializedMessageId { get; set; }

	public Qualara.Core.Contract.Api.System.Tenant.TenantDescriptor Tenant { get; set; } = default!;
}

/// <summary>
/// A payment option record. The debugger shows its Id and SystemName. FinancialAccount is a
/// required relation (non-null navigation with an int id), while both custom settlement accounts
/// are optional (nullable navigation with a nullable id).
/// </summary>
[DebuggerDisplay("IncomingPaymentOption Id={Id} SystemName={SystemName}")]
public class IncomingPaymentOption
{
	public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; } = default!;

	public FinancialAccount? CustomNegativeSettlementAccount { get; set; }

	public int? CustomNegativeSettlementAccountId { get; set; }

	public FinancialAccount? CustomPositiveSettlementAccount { get; set; }

	public int? CustomPositiveSettlementAccountId { get; set; }

	public string DisplayName { get; set; } = default!;

	public FinancialAccount FinancialAccount { get; set; } = default!;

	public int FinancialAccountId { get; set; }

	/// <summary>
	/// Only an id is carried for the foreign currency, with no navigation property, and null leaves
	/// it unset.
	/// </summary>
	public int? ForeignCurrencyId { get; set; }

	public int Id { get; set; }

	public bool IsAccessFromMenuAvailable { get; set; }

	public bool IsEnabled { get; set; }

	public bool IsNegativeValueAllowed { get; set; }

	public bool IsOpenCashDrawerNeeded { get; set; }

	public bool IsPayMoreExactAmountAllowed { get; set; }

	public bool IsQuickAccessAvailable { get; set; }

	public bool NeedAutomaticPayment { get; set; }

	public bool NeedVoucherNumber { get; set; }

	/// <summary>
	/// Order is a plain int, and this class places no limit on its range or uniqueness.
	/// </summary>
	public int Order { get; set; }

	public string? Shortcut { get; set; }

	public bool ShouldBeCountedAtSettlement { get; set; }

	public string SystemName { get; set; } = default!;

	public PaymentOptionType Type { get; set; }

	public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; } = default!;
}

/// <summary>
/// Push payload that pairs the changed payment option with the kind of change.
/// </summary>
public class IncomingPaymentOptionChangedMessagePayload : Qualara.Core.Contract.Api.Push.IPushMessagePayload
{
	public EntityChangeKind EntityChangeKind { get; set; }

	public IncomingPaymentOption IncomingPaymentOption { get; set; } = default!;
}

/// <summary>
/// Interest calculation request tied to a draft and a metadata record. DefaultRate and
/// MinimumAmount are decimals. ExcludeEntriesEarlierThan is nullable, so leaving it null sets no
/// cutoff date.
/// </summary>
[DebuggerDisplay("InterestCalculationRequisition Id={Id}")]
public class InterestCalculationRequisition
{
	public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; } = default!;
	public decimal DefaultRate { get; set; }

	public int DraftId { get; set; }

	public DateTimeOffset? ExcludeEntriesEarlierThan { get; set; }

	public int Id { get; set; }

	public AccountingMetadataRecord MetadataRecord { get; set; } = default!;

	public int MetadataRecordId { get; set; }

	public decimal MinimumAmount { get; set; }

	/// <summary>
	/// Uses the bulk operations state type from the core contracts.
	/// </summary>
	public Qualara.Core.Contract.BulkOperations.Models.BulkOperationState State { get; set; }

	public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; } = default!;

	/// <summary>
	/// Both the user's id and name are stored here, so UserName is carried beside UserId rather
	/// than looked up.
	/// </summary>
	public int UserId { get; set; }

	public string UserName { get; set; } = default!;
}

/// <summary>
/// Page of requisitions. OverallEntryCount is nullable, as in the candidates page.
/// </summary>
public class InterestCalculationRequisitionPage : Qualara.Core.Contract.Api.Response.Result.IPageResult<InterestCalculationRequisition>
{
	public IList<InterestCalculationRequisition> Entries { get; set; } = [];

	public int? OverallEntryCount { get; set; }
}

/// <summary>
/// Account data in the InventioIt shape. Number is a nullable int, while NumberString and Type are
/// non-null strings carried beside the numeric and enum forms.
/// </summary>
public class InventioItAccountModel
{
	public InventioItAccountType AccountType { get; set; }

	public bool IsDirectPostingAllowed { get; set; }

	public string? Name { get; set; }

	public int? Number { get; set; }

	public string NumberString { get; set; } = default!;

	public string Type { get; set; } = default!;
}

public class InventioItApiProxyError
{
	public string Message { get; set; } = default!;
}

/// <summary>
/// Result wrapper in which HasError and Error are set separately. The class does not tie a true
/// HasError to a non-null Error. Value starts as default(T), which is null for reference types.
/// </summary>
public class InventioItApiResult<T>
{
	public InventioItApiProxyError? Error { get; set; }

	public bool HasError { get; set; }

	public T Value { get; set; } = default!;
}

public class InventioItDimensionValueModel
{
	public string Code { get; set; } = default!;

	public string DimensionCode { get; set; } = default!;

	public string DimensionCodeCaption { get; set; } = default!;

	public string DimensionName { get; set; } = default!;

	public string Name { get; set; } = default!;
}

/// <summary>
/// Settings that own three child lists, each starting empty. The association and method records
/// point back through InventioItIntegrationSettingsId.
/// </summary>
[DebuggerDisplay("InventioItIntegrationSettings Id={Id}")]
public class InventioItIntegrationSettings
{
	public string? AppendixNumberPrefix { get; set; }

	public List<DraftToInventioItJournalAssociation> DraftToInventioItJournalAssociations { get; set; } = [];

	public int Id { get; set; }

	public AccountingMetadataRecord MetadataRecord { get; set; } = default!;

	public int MetadataRecordId { get; set; }

	public List<InventioItOrganizationalUnitToDimensionCodeAssociation> OrganizationalUnitToDimensionCodeAssociations { get; set; } = [];

	public string SmartAlias { get; set; } = default!;

	public List<InventioItSmartApiMethod> SmartApiMethods { get; set; } = [];
}

/// <summary>
/// BatchName and TemplateName are non-null strings, while Description may be null.
/// </summary>
public class InventioItJournalReference
{
	public string BatchName { get; set; } = default!;

	public string? Description { get; set; }

	public string TemplateName { get; set; } = default!;
}

/// <summary>
/// Maps an organizational unit id to a dimension code under one settings record.
/// </summary>
[DebuggerDisplay("InventioItOrganizationalUnitToDimensionCodeAssociation Id={Id}")]
public class InventioItOrganizationalUnitToDimensionCodeAssociation
{
	public string DimensionCode { get; set; } = default!;

	public int Id { get; set; }

	public InventioItIntegrationSettings InventioItIntegrationSettings { get; set; } = default!;

	public int InventioItIntegrationSettingsId { get; set; }

	public int OrganizationalUnitId { get; set; }
}

/// <summary>
/// Stored method entry with Kind, ReferenceName and Token, belonging to one settings record. The
/// reference type below carries the same ReferenceName and Token but no ids.
/// </summary>
[DebuggerDisplay("InventioItSmartApiMethod Id={Id}")]
public class InventioItSmartApiMethod
{
	public int Id { get; set; }

	public InventioItIntegrationSettings InventioItIntegrationSettings { get; set; } = default!;

	public int InventioItIntegrationSettingsId { get; set; }

	public InventioItSmartApiMethodKind Kind { get; set; }

	public string ReferenceName { get; set; } = default!;

	public string Token { get; set; } = default!;
}

public class InventioItSmartApiMethodReference
{
	public string ReferenceName { get; set; } = default!;

	public string Token { get; set; } = default!;
}

/// <summary>
/// Existence check that carries only the required account id.
/// </summary>
public class IsAccountExistsRequest : Qualara.Core.Contract.Api.Requests.IRequest
{
	public required int Id { get; set; }
}

/// <summary>
/// Uniqueness check scoped by the required MetadataRecordId. Pattern is the required string to
/// test, and IdsToExclude optionally names records to skip.
/// </summary>
public class IsAccountGroupSystemNameUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required int MetadataRecordId { get; set; }

	public required string Pattern { get; set; }
}

public class IsAccountingMetadataRecordNameUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required string Pattern { get; set; }
}

/// <summary>
/// Pattern is an int here, and the type implements IRequest rather than IIsStringUniqueRequest.
/// OrganizationalUnitId is optional.
/// </summary>
public class IsAccountingNumberSeriesIdentifierUniqueRequest : Qualara.Core.Contract.Api.Requests.IRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

	public required int Pattern { get; set; }
}

/// <summary>
/// Same shape as the number series check: an int Pattern with an optional organizational unit
/// scope.
/// </summary>
public class IsAccountNumberUniqueRequest : Qualara.Core.Contract.Api.Requests.IRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

	public required int Pattern { get; set; }
}

/// <summary>
/// Uses CardIssuerName instead of Pattern, and its IdsToExclude is an IList rather than a List.
/// </summary>
public class IsCardIssuerExistsRequest : Qualara.Core.Contract.Api.Requests.IRequest
{
	public required string CardIssuerName { get; set; }

	public Qualara.Core.Contract.Api.Optional<IList<int>> IdsToExclude { get; set; } = default!;

	public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
}

public class IsConvertMoneyAmountPossibleRequest : Qualara.Core.Contract.Api.Requests.IRequest
{
	/// <summary>
	/// Carries only the required foreign currency id.
	/// </summary>
	public required int ForeignCurrencyId { get; set; }
}

/// <summary>
/// Scoped by a required OrganizationalUnitId, unlike the currency and payment term checks, which
/// have no scope member.
/// </summary>
public class IsCreditorCategorySystemNameUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required int OrganizationalUnitId { get; set; }

	public required string Pattern { get; set; }
}

public class IsCurrencyIsoCodeUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required string Pattern { get; set; }
}

public class IsCurrencySystemNameUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required string Pattern { get; set; }
}

public class IsDebtorCategorySystemNameUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required int OrganizationalUnitId { get; set; }

	public required string Pattern { get; set; }
}

/// <summary>
/// Both draft source flow requests carry only the required flow id.
/// </summary>
public class IsDraftSourceFlowDiscardPossibleRequest : Qualara.Core.Contract.Api.Requests.IRequest
{
	public required int DraftSourceFlowId { get; set; }
}

public class IsDraftSourceFlowHaveNonSystemBookedEntriesRequest : Qualara.Core.Contract.Api.Requests.IRequest
{
	public required int DraftSourceFlowId { get; set; }
}

/// <summary>
/// FromDate is required, while ToDate is Optional, so a check can give only a start date.
/// </summary>
public class IsExchangeRateExistsRequest : Qualara.Core.Contract.Api.Requests.IRequest
{
	public required int CurrencyId { get; set; }

	public required DateTimeOffset FromDate { get; set; }

	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public Qualara.Core.Contract.Api.Optional<DateTimeOffset> ToDate { get; set; } = default!;
}

/// <summary>
/// The incoming and outgoing payment option checks below each require an OrganizationalUnitId
/// beside the Pattern.
/// </summary>
public class IsIncomingPaymentOptionShortcutUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required int OrganizationalUnitId { get; set; }

	public required string Pattern { get; set; }
}

public class IsIncomingPaymentOptionSystemNameUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required int OrganizationalUnitId { get; set; }

	public required string Pattern { get; set; }
}

public class IsOutgoingPaymentOptionSystemNameUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;
	public required int OrganizationalUnitId { get; set; }

	public required string Pattern { get; set; }
}

public class IsPaymentTermIdentifierUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required string Pattern { get; set; }
}

/// <summary>
/// The organizational unit scope is Optional here, whereas the payment option checks require it.
/// </summary>
public class IsVatTypeCodeUniqueRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

	public required string Pattern { get; set; }
}

/// <summary>
/// Links an incoming email message to an appendix, and both ids are required.
/// </summary>
public class LinkIncomingEmailToAppendixCommand : Qualara.Core.Contract.Api.Commands.ICommand
{
	public required int AppendixId { get; set; }

	public required int IncomingEmailMessageId { get; set; }
}

/// <summary>
/// Lookup requests implement both IRequest and ILookupRequest. Pattern and MaxOptions are required,
/// and the remaining members narrow or exclude results optionally.
/// </summary>
public class LookupAccountingNumberSeriesRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.Requests.ILookupRequest
{
	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required int MaxOptions { get; set; }

	public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

	public required string Pattern { get; set; }
}

public class LookupAccountsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.Requests.ILookupRequest
{
	/// <summary>
	/// Optional list of account kinds. When it is left unset, this request applies no kind
	/// criterion of its own.
	/// </summary>
	public Qualara.Core.Contract.Api.Optional<List<AccountKind>> AccountKinds { get; set; } = default!;

	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required int MaxOptions { get; set; }

	public Qualara.Core.Contract.Api.Optional<int> MetadataRecordId { get; set; }

	public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

	public required string Pattern { get; set; }
}

public class LookupFinancialEntriesAsPaymentSourceRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.Requests.ILookupRequest
{
	/// <summary>
	/// Optional entry kind criterion, and the only filter besides Pattern and IdsToExclude in this
	/// lookup.
	/// </summary>
	public Qualara.Core.Contract.Api.Optional<EntryKind> EntryKind { get; set; }

	public Qualara.Core.Contract.Api.Optional<List<int>> IdsToExclude { get; set; } = default!;

	public required int MaxOptions { get; set; }

	public required string Pattern { get; set; }
}

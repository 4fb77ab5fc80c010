/*
 * Collects actor search criteria, each wrapped in Optional<T>. These include accounting and
 * inventory dates, category names, identifier and text patterns, audit ranges and
 * BoolFilterOptions flags. Several criteria appear in two forms, such as a plain Range beside a
 * NullableDateRangeFilter, or a list beside a StringFilter. The type holds data only and does not
 * decide how paired forms combine.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Filters.Models;

namespace Qualara.Actors.Web.ServiceClients;

public class ActorFilter
{
  /// <summary>
  /// The closest reminder date appears both as a Range and as a NullableDateRangeFilter. The same
  /// pairing recurs for the latest financial date, the latest stock date, both overall dates and
  /// the birth date.
  /// </summary>
  public Optional<Range<DateTimeOffset?>> AccountingClosestReminderDate { get; set; }
  public Optional<NullableDateRangeFilter> AccountingClosestReminderDateFilter { get; set; }
  /// <summary>
  /// Creditor and debtor category filters each carry their own organizational unit id next to their
  /// list of system names, matching the per-unit ActorAccountingDataRecord.
  /// </summary>
  public Optional<int> AccountingCreditorCategoryOrganizationalUnitId { get; set; }
  public Optional<IList<string>> AccountingCreditorCategorySystemNames { get; set; }
  public Optional<int> AccountingDebtorCategoryOrganizationalUnitId { get; set; }
  public Optional<IList<string>> AccountingDebtorCategorySystemNames { get; set; }
  public Optional<IList<ActorCurrentReminderKind>> AccountingReminderState { get; set; }
  public Optional<Range<decimal?>> AccountingTotalBookedAmount { get; set; }
  /// <summary>
  /// ActorIds and ActorIdsToExclude are independent lists, and this type does not resolve an id
  /// that appears in both.
  /// </summary>
  public Optional<IList<int>> ActorIds { get; set; }
  public Optional<IList<int>> ActorIdsToExclude { get; set; }
  public Optional<string> AddressLine1Pattern { get; set; }
  public Optional<Range<DateTimeOffset?>> BirthDateFilter { get; set; }
  public Optional<string> CityPattern { get; set; }
  public Optional<string> CountryPattern { get; set; }
  public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
  public Optional<IList<int>> CreatedByUserIds { get; set; }
  public Optional<IList<EavStringFieldFilter>> EavFilters { get; set; }
  public Optional<string> EmailPattern { get; set; }
  public Optional<IList<ActorEnabledState>> EnabledStates { get; set; }
  /// <summary>
  /// This bool is separate from the AccountingTotalBookedAmount range, which takes nullable decimal
  /// bounds.
  /// </summary>
  public Optional<bool> ExcludeZeroAccountingTotalBookedAmount { get; set; }
  public Optional<string> FirstNamePattern { get; set; }
  public Optional<BoolFilterOptions> HasActiveRentalContract { get; set; }
  public Optional<BoolFilterOptions> HasActiveSubscription { get; set; }
  public Optional<IdentifierFilter> IdentifierFilter { get; set; }
  public Optional<string> IdentifierPattern { get; set; }
  /// <summary>
  /// IncludeArchived is a plain bool, while IsArchivedOptions uses BoolFilterOptions; the two are
  /// set independently.
  /// </summary>
  public Optional<bool> IncludeArchived { get; set; }
  public Optional<BoolFilterOptions> IsActiveOptions { get; set; }
  public Optional<BoolFilterOptions> IsArchivedOptions { get; set; }
  public Optional<BoolFilterOptions> IsConsentReceivedOptions { get; set; }
  public Optional<BoolFilterOptions> IsDeletedOptions { get; set; }
  public Optional<string> LastNamePattern { get; set; }
  public Optional<Range<DateTimeOffset?>> LatestFinancialEntryDate { get; set; }
  public Optional<NullableDateRangeFilter> LatestFinancialEntryDateFilter { get; set; }
  /// <summary>
  /// Gives the unit id for the per-unit latest stock entry date filters; the overall stock date
  /// filters have no unit.
  /// </summary>
  public Optional<int> LatestStockDateOrganizationalUnitId { get; set; }
  public Optional<Range<DateTimeOffset?>> LatestStockEntryDate { get; set; }
  public Optional<NullableDateRangeFilter> LatestStockEntryDateFilter { get; set; }
  public Optional<NullableIntegerRangeFilter> LoyaltyPointsCount { get; set; }
  /// <summary>
  /// The modification time is given as two separate bounds, unlike the Range used by CreatedAt and
  /// UpdatedAt.
  /// </summary>
  public Optional<DateTimeOffset> ModifiedAtFrom { get; set; }
  public Optional<DateTimeOffset> ModifiedAtTo { get; set; }
  public Optional<NullableDateRangeFilter> NullableBirthDateFilter { get; set; }
  /// <summary>
  /// Organization identifiers can be filtered by a StringFilter or by the OrganizationIdentifiers
  /// list.
  /// </summary>
  public Optional<StringFilter> OrganizationIdentifierFilter { get; set; }
  public Optional<IList<string>> OrganizationIdentifiers { get; set; }
  public Optional<string> OrganizationNamePattern { get; set; }
  public Optional<Range<DateTimeOffset?>> OverallLatestFinancialEntryDate { get; set; }
  public Optional<NullableDateRangeFilter> OverallLatestFinancialEntryDateFilter { get; set; }
  public Optional<Range<DateTimeOffset?>> OverallLatestStockEntryDate { get; set; }
  public Optional<NullableDateRangeFilter> OverallLatestStockEntryDateFilter { get; set; }
  public Optional<string> PhonePattern { get; set; }
  public Optional<IList<PreferredCommunicationKind>> PreferredCommunicationKinds { get; set; }
  public Optional<string> RoleSystemName { get; set; }
  public Optional<string> SearchPattern { get; set; }
  public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
  public Optional<IList<int>> UpdatedByUserIds { get; set; }
  public Optional<string> ZipCodePattern { get; set; }
}

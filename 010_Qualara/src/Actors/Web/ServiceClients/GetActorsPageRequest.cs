/*
 * Paged actor listing request with a wide set of optional filters: Count, Offset and
 * PropertiesToLoad are required, SortInfo starts as an empty list, and every member from
 * AccountingClosestReminderDate onward is wrapped in Optional. Several criteria appear in two
 * shapes, a Range of nullable values beside a NullableDateRangeFilter, and both can be set
 * independently because nothing in this class checks or reconciles them. IncludeOverallEntryCount
 * is the one member that is a nullable bool instead of an Optional.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;
using Newtonsoft.Json;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        /// <summary>
        /// PropertiesToLoad is required here, whereas the criteria page request wraps the same type
        /// in Optional.
        /// </summary>
        public required ActorProperties PropertiesToLoad { get; set; }
        /// <summary>
        /// Initialized to an empty list, so SortInfo is non-null unless a caller assigns null.
        /// </summary>
        public System.Collections.Generic.IList<ActorSortInfo> SortInfo { get; set; } = new List<ActorSortInfo>();
        /// <summary>
        /// The closest reminder date exists both as a Range of nullable DateTimeOffset and, on the
        /// next line, as a NullableDateRangeFilter; each member is separate and either or both may
        /// be set.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> AccountingClosestReminderDate { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> AccountingClosestReminderDateFilter { get; set; }
        /// <summary>
        /// Creditor and debtor categories each pair an optional organizational unit id with an
        /// optional list of category system names.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> AccountingCreditorCategoryOrganizationalUnitId { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<string>> AccountingCreditorCategorySystemNames { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> AccountingDebtorCategoryOrganizationalUnitId { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<string>> AccountingDebtorCategorySystemNames { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<ActorCurrentReminderKind>> AccountingReminderState { get; set; }
        /// <summary>
        /// The booked amount range uses nullable decimal values, while the exclude-zero flag below
        /// is a separate Optional&lt;bool&gt;.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<decimal?>> AccountingTotalBookedAmount { get; set; }
        /// <summary>
        /// ActorIds and ActorIdsToExclude are separate optional IList&lt;int&gt; members.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> ActorIds { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> ActorIdsToExclude { get; set; }
        /// <summary>
        /// AddressLine1Pattern, CityPattern, CountryPattern and the other Pattern members are each
        /// an Optional&lt;string&gt;, set one by one.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> AddressLine1Pattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> BirthDateFilter { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> CityPattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> CountryPattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> CreatedByUserIds { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<EavStringFieldFilter>> EavFilters { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> EmailPattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<ActorEnabledState>> EnabledStates { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> ExcludeZeroAccountingTotalBookedAmount { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> FirstNamePattern { get; set; }
        /// <summary>
        /// These criteria use BoolFilterOptions rather than a bool, as do the Is...Options members
        /// below.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> HasActiveRentalContract { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> HasActiveSubscription { get; set; }
        /// <summary>
        /// IdentifierFilter is a structured filter type, while IdentifierPattern is a plain
        /// optional string; both are separate members.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Filters.Models.IdentifierFilter> IdentifierFilter { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> IdentifierPattern { get; set; }
        /// <summary>
        /// IncludeArchived is an Optional&lt;bool&gt;, while IsArchivedOptions uses
        /// BoolFilterOptions; both exist as separate members.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IncludeArchived { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsActiveOptions { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsArchivedOptions { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsConsentReceivedOptions { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsDeletedOptions { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> LastNamePattern { get; set; }
        /// <summary>
        /// The latest financial entry date, latest stock entry date and their Overall variants each
        /// come as a Range of nullable DateTimeOffset paired with a NullableDateRangeFilter.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> LatestFinancialEntryDate { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> LatestFinancialEntryDateFilter { get; set; }
        /// <summary>
        /// A single optional organizational unit id for the stock date criteria.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> LatestStockDateOrganizationalUnitId { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> LatestStockEntryDate { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> LatestStockEntryDateFilter { get; set; }
        /// <summary>
        /// Loyalty points use a NullableIntegerRangeFilter rather than a Range type.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableIntegerRangeFilter> LoyaltyPointsCount { get; set; }
        /// <summary>
        /// The modification time bounds are two separate optional non-nullable DateTimeOffset
        /// values instead of one Range.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<DateTimeOffset> ModifiedAtFrom { get; set; }
        public Qualara.Core.Contract.Api.Optional<DateTimeOffset> ModifiedAtTo { get; set; }
        /// <summary>
        /// NullableBirthDateFilter is a NullableDateRangeFilter, separate from BirthDateFilter
        /// above, which is a Range.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> NullableBirthDateFilter { get; set; }
        /// <summary>
        /// OrganizationIdentifierFilter is a StringFilter, separate from the
        /// OrganizationIdentifiers string list below.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.StringFilter> OrganizationIdentifierFilter { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<string>> OrganizationIdentifiers { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> OrganizationNamePattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> OverallLatestFinancialEntryDate { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> OverallLatestFinancialEntryDateFilter { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> OverallLatestStockEntryDate { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> OverallLatestStockEntryDateFilter { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> PhonePattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<PreferredCommunicationKind>> PreferredCommunicationKinds { get; set; }
        /// <summary>
        /// A single role system name string, not a list.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> RoleSystemName { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> SearchPattern { get; set; }
        /// <summary>
        /// UpdatedAt is a Range of nullable DateTimeOffset, while UpdatedByUserIds is an optional
        /// IList&lt;int&gt;.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> UpdatedAt { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> UpdatedByUserIds { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> ZipCodePattern { get; set; }
    }
}

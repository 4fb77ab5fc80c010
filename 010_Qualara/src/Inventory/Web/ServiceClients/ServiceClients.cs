/*
 * Defines the request and result data types that the inventory web service clients exchange, with
 * no logic beyond list defaults. Every request class implements IRequest and IPolymorphicModel,
 * while the three result classes are plain property bags with neither interface. Members marked
 * required must be assigned in every object initializer, so, for example, a
 * GetCurrentSalesPricesRequest cannot be built without ProductIds. The five paging requests also
 * implement IGetEntryPageRequestBase through their Count, Offset and IncludeOverallEntryCount
 * members, and three of them start SortInfo as an empty list in their constructor.
 */
using System;
using System.Collections.Generic;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Filters.Models;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// No member is required, so `new GetCurrentMetadataRecordRequest()` with nothing set is a
    /// complete request.
    /// </summary>
    public class GetCurrentMetadataRecordRequest : IRequest, IPolymorphicModel
    {
        public Optional<int> OrganizationalUnitId { get; set; }
    }

    /// <summary>
    /// Code and IsSuccess are separate settable properties and nothing here keeps them consistent,
    /// so readers should decide which one they trust.
    /// </summary>
    public class GetCurrentProductSalesPriceResult
    {
        public GetCurrentProductSalesPriceResultCode Code { get; set; }
        public int EntityId { get; set; }
        public bool IsIntervalPriceOverriden { get; set; }
        public bool IsIntervalPriceSelected { get; set; }
        public bool IsRecommendedSalesPriceWithDiscountsTooBig { get; set; }
        public bool IsSuccess { get; set; }
        /// <summary>
        /// Being a non-nullable decimal, OrdinalSalesPrice reads 0 when never assigned, while its
        /// type id beside it can be null.
        /// </summary>
        public decimal OrdinalSalesPrice { get; set; }
        public int? OrdinalSalesPriceTypeId { get; set; }
        public int OrganizationalUnitId { get; set; }
        public ProductSalesPricePreferences Preferences { get; set; }
        public int ProductId { get; set; }
        public decimal? RecommendedSalesPriceWithDiscounts { get; set; }
        /// <summary>
        /// SalesPrice also defaults to 0 when unset, so a reader cannot tell a real zero from a
        /// missing price here; SalesPriceOrNull below keeps that difference by staying null.
        /// </summary>
        public decimal SalesPrice { get; set; }
        public decimal? SalesPriceOrNull { get; set; }
        public int? SalesPriceTypeId { get; set; }
        public DateTimeOffset? SalesPriceUpdatedAt { get; set; }
        public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; set; }
    }

    /// <summary>
    /// Carries a subset of the full price result's members and no ProductId, EntityId or
    /// OrganizationalUnitId, so the caller must keep track of which product it asked about.
    /// </summary>
    public class GetCurrentProductSalesPriceWithoutVatResult
    {
        public GetCurrentProductSalesPriceWithoutVatResultCode Code { get; set; }
        public bool IsIntervalPriceOverriden { get; set; }
        public bool IsIntervalPriceSelected { get; set; }
        public bool IsRecommendedSalesPriceWithDiscountsTooBig { get; set; }
        public bool IsSuccess { get; set; }
        public decimal? RecommendedSalesPriceWithDiscounts { get; set; }
        public decimal SalesPrice { get; set; }
    }

    /// <summary>
    /// The required keyword forces ProductIds to be assigned but does not stop an empty list from
    /// being passed.
    /// </summary>
    public class GetCurrentSalesPricesRequest : IRequest, IPolymorphicModel
    {
        public Optional<int> OrganizationalUnitId { get; set; }
        public required List<int> ProductIds { get; set; }
    }

    public class GetCurrentStockMetadataRecordRequest : IRequest, IPolymorphicModel
    {
        public Optional<int> OrganizationalUnitId { get; set; }
    }

    /// <summary>
    /// Has the same single required member as GetDefaultProductLocationOfStockOuRequest below; only
    /// the class itself tells the two requests apart.
    /// </summary>
    public class GetDefaultProductLocationOfOuRequest : IRequest, IPolymorphicModel
    {
        public required int OrganizationalUnitId { get; set; }
    }

    public class GetDefaultProductLocationOfStockOuRequest : IRequest, IPolymorphicModel
    {
        public required int OrganizationalUnitId { get; set; }
    }

    /// <summary>
    /// Has no members, so the request type alone identifies what is asked for.
    /// </summary>
    public class GetDefaultProductLocationsRequest : IRequest, IPolymorphicModel
    {
    }

    public class GetDeliveredSourcesRequest : IRequest, IPolymorphicModel
    {
        public required string AppendixSourceType { get; set; }
        /// <summary>
        /// Both the source type string and the date range must be set in the initializer; neither
        /// is checked here for emptiness or order.
        /// </summary>
        public required Range<DateTimeOffset> Range { get; set; }
    }

    public class GetEBikeConnectAuthenticationInfoRequest : IRequest, IPolymorphicModel
    {
    }

    public class GetEBikeConnectConnectionByStockOrganizationalUnitRequest : IRequest, IPolymorphicModel
    {
        public required int StockOrganizationalUnitId { get; set; }
    }

    /// <summary>
    /// A paging request: Offset and Count are both required, so each call states its own window.
    /// </summary>
    public class GetEBikeConnectConnectionPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        /// <summary>
        /// As a bool?, this has three states (null, false and true), and an initializer may leave
        /// it null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }
        public Optional<BoolFilterOptions> IsRefreshTokenExpiredOptions { get; set; }
        public required int Offset { get; set; }
        public IList<EBikeConnectConnectionSortInfo> SortInfo { get; set; }

        /// <summary>
        /// Seeding SortInfo with an empty list means a request built without sort entries still
        /// holds a non-null list; an initializer that assigns SortInfo replaces this list because
        /// initializers run after the constructor.
        /// </summary>
        public GetEBikeConnectConnectionPageRequest()
        {
            this.SortInfo = new List<EBikeConnectConnectionSortInfo>();
        }
    }

    public class GetEBikeConnectConnectionRequest : IRequest, IPolymorphicModel
    {
        public required int Id { get; set; }
    }

    public class GetGroupedProductCandidateRequest : IRequest, IPolymorphicModel
    {
        public required List<GroupingSourceItem> GroupingSourceItems { get; set; }
        /// <summary>
        /// The initiator is held apart from GroupingSourceItems, and nothing in the class requires
        /// it to also appear in that list.
        /// </summary>
        public required GroupingSourceItem InitiatorGroupingSourceItem { get; set; }
    }

    public class GetGroupedProductModelRequest : IRequest, IPolymorphicModel
    {
        public Optional<int> OrganizationalUnitId { get; set; }
        public required int ProductId { get; set; }
    }

    /// <summary>
    /// Model is a reference and stays null unless assigned, so it should be read together with
    /// ResultCode.
    /// </summary>
    public class GetGroupedProductModelResult
    {
        public GroupedProductModel Model { get; set; }
        public GetGroupedProductModelResultCode ResultCode { get; set; }
    }

    public class GetInitialProductInstancePrintModelsRequest : IRequest, IPolymorphicModel
    {
        public Optional<int> OrganizationalUnitId { get; set; }
        public Optional<PrintGiftCards> PrintGiftCards { get; set; }
        public required List<int> ProductInstanceIds { get; set; }
    }

    public class GetInstanceRentalsForPeriodRequest : IRequest, IPolymorphicModel
    {
        public Optional<int> OrganizationalUnitId { get; set; }
        public required Range<DateTimeOffset> Range { get; set; }
    }

    /// <summary>
    /// A paging request with many independent filters; only Count, Offset,
    /// IncludeOverallEntryCount, PropertiesToLoad and SortInfo are required, and every Optional
    /// member may be left out.
    /// </summary>
    public class GetInventoryActorsPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        public Optional<Range<DateTimeOffset?>> AccountingClosestReminderDate { get; set; }
        /// <summary>
        /// Several date filters come in pairs, a Range member and a NullableDateRangeFilter member
        /// such as AccountingClosestReminderDate and this one; both can be set at once and the
        /// class does not choose between them.
        /// </summary>
        public Optional<NullableDateRangeFilter> AccountingClosestReminderDateFilter { get; set; }
        public Optional<int> AccountingCreditorCategoryOrganizationalUnitId { get; set; }
        public Optional<IList<string>> AccountingCreditorCategorySystemNames { get; set; }
        public Optional<int> AccountingDebtorCategoryOrganizationalUnitId { get; set; }
        public Optional<IList<string>> AccountingDebtorCategorySystemNames { get; set; }
        public Optional<IList<ActorCurrentReminderKind>> AccountingReminderState { get; set; }
        public Optional<Range<decimal?>> AccountingTotalBookedAmount { get; set; }
        public Optional<IList<int>> ActorIds { get; set; }
        public Optional<IList<int>> ActorIdsToExclude { get; set; }
        public Optional<string> AddressLine1Pattern { get; set; }
        public Optional<Range<DateTimeOffset?>> BirthDateFilter { get; set; }
        public Optional<string> CityPattern { get; set; }
        public required int Count { get; set; }
        public Optional<string> CountryPattern { get; set; }
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Optional<IList<int>> CreatedByUserIds { get; set; }
        public Optional<IList<EavStringFieldFilter>> EavFilters { get; set; }
        public Optional<string> EmailPattern { get; set; }
        public Optional<IList<ActorEnabledState>> EnabledStates { get; set; }
        public Optional<bool> ExcludeZeroAccountingTotalBookedAmount { get; set; }
        public Optional<string> FirstNamePattern { get; set; }
        public Optional<bool> FromShadow { get; set; }
        public Optional<BoolFilterOptions> HasActiveRentalContract { get; set; }
        public Optional<BoolFilterOptions> HasActiveSubscription { get; set; }
        public Optional<IdentifierFilter> IdentifierFilter { get; set; }
        public Optional<string> IdentifierPattern { get; set; }
        public Optional<bool> IncludeArchived { get; set; }
        /// <summary>
        /// Unlike the other paging requests, this flag is required, so it must be assigned even
        /// though null is an allowed value.
        /// </summary>
        public required bool? IncludeOverallEntryCount { get; set; }
        public Optional<BoolFilterOptions> IsActiveOptions { get; set; }
        public Optional<BoolFilterOptions> IsArchivedOptions { get; set; }
        public Optional<BoolFilterOptions> IsConsentReceivedOptions { get; set; }
        public Optional<BoolFilterOptions> IsDeletedOptions { get; set; }
        public Optional<string> LastNamePattern { get; set; }
        public Optional<Range<DateTimeOffset?>> LatestFinancialEntryDate { get; set; }
        public Optional<NullableDateRangeFilter> LatestFinancialEntryDateFilter { get; set; }
        public Optional<int> LatestStockDateOrganizationalUnitId { get; set; }
        public Optional<Range<DateTimeOffset?>> LatestStockEntryDate { get; set; }
        public Optional<NullableDateRangeFilter> LatestStockEntryDateFilter { get; set; }
        public Optional<NullableIntegerRangeFilter> LoyaltyPointsCount { get; set; }
        /// <summary>
        /// The modified-at bounds are two separate Optional members rather than a Range, so either
        /// end can be given alone.
        /// </summary>
        public Optional<DateTimeOffset> ModifiedAtFrom { get; set; }
        public Optional<DateTimeOffset> ModifiedAtTo { get; set; }
        public Optional<NullableDateRangeFilter> NullableBirthDateFilter { get; set; }
        public required int Offset { get; set; }
        public Optional<StringFilter> OrganizationIdentifierFilter { get; set; }
        public Optional<IList<string>> OrganizationIdentifiers { get; set; }
        public Optional<string> OrganizationNamePattern { get; set; }
        public Optional<Range<DateTimeOffset?>> OverallLatestFinancialEntryDate { get; set; }
        public Optional<NullableDateRangeFilter> OverallLatestFinancialEntryDateFilter { get; set; }
        public Optional<Range<DateTimeOffset?>> OverallLatestStockEntryDate { get; set; }
        public Optional<NullableDateRangeFilter> OverallLatestStockEntryDateFilter { get; set; }
        public Optional<string> PhonePattern { get; set; }
        public Optional<IList<PreferredCommunicationKind>> PreferredCommunicationKinds { get; set; }
        /// <summary>
        /// PropertiesToLoad is required here and in GetInventoryActorsRequest, so each actor query
        /// must state what to load.
        /// </summary>
        public required ActorProperties PropertiesToLoad { get; set; }
        public Optional<string> RoleSystemName { get; set; }
        public Optional<string> SearchPattern { get; set; }
        /// <summary>
        /// SortInfo is required and has no constructor default, unlike the other paging requests;
        /// passing an empty list satisfies the requirement.
        /// </summary>
        public required IList<ActorSortInfo> SortInfo { get; set; }
        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
        public Optional<IList<int>> UpdatedByUserIds { get; set; }
        public Optional<string> ZipCodePattern { get; set; }
    }

    /// <summary>
    /// Fetches by an explicit required Ids list instead of the page filters, and shares FromShadow,
    /// IncludeArchived and RoleSystemName with the page request.
    /// </summary>
    public class GetInventoryActorsRequest : IRequest, IPolymorphicModel
    {
        public Optional<bool> FromShadow { get; set; }
        public required IList<int> Ids { get; set; }
        public Optional<bool> IncludeArchived { get; set; }
        public required ActorProperties PropertiesToLoad { get; set; }
        public Optional<string> RoleSystemName { get; set; }
    }

    public class GetInventoryActorTextsRequest : IRequest, IPolymorphicModel
    {
        public Optional<bool> FromShadow { get; set; }
        public required IList<int> Ids { get; set; }
    }

    /// <summary>
    /// ProductIds and ProductInstanceIds use Optional&lt;List&lt;int&gt;&gt; here, while most other
    /// filters in the document use Optional&lt;IList&lt;int&gt;&gt;.
    /// </summary>
    public class GetInventoryAttachmentPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public Optional<string> FileExtensionPattern { get; set; }
        public Optional<string> FileNamePattern { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public Optional<bool> InShadow { get; set; }
        public required int Offset { get; set; }
        public Optional<List<int>> ProductIds { get; set; }
        public Optional<List<int>> ProductInstanceIds { get; set; }
        public IList<InventoryAttachmentSortInfo> SortInfo { get; set; }
        public Optional<string> TitlePattern { get; set; }

        /// <summary>
        /// Same empty-list default as the e-bike connection page request, so SortInfo is non-null
        /// unless a caller assigns null.
        /// </summary>
        public GetInventoryAttachmentPageRequest()
        {
            this.SortInfo = new List<InventoryAttachmentSortInfo>();
        }
    }

    public class GetInventoryAttachmentRequest : IRequest, IPolymorphicModel
    {
        public required int Id { get; set; }
    }

    public class GetInventoryAttachmentsByProductInstanceRequest : IRequest, IPolymorphicModel
    {
        public required int ProductInstanceId { get; set; }
    }

    public class GetInventoryAttachmentsByProductRequest : IRequest, IPolymorphicModel
    {
        public required int ProductId { get; set; }
    }

    public class GetInventoryAttachmentsByTargetRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// Pairs a required target with a required ProductIds list; as with other required lists,
        /// an empty list is accepted by the type.
        /// </summary>
        public required InventoryAttachmentTarget InventoryAttachmentTarget { get; set; }
        public required IList<int> ProductIds { get; set; }
    }

    public class GetInventoryBarCodeDataRequest : IRequest, IPolymorphicModel
    {
        public required string BarCode { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }

    public class GetInventoryBarCodeOwnerRequest : IRequest, IPolymorphicModel
    {
        public required string BarCode { get; set; }
    }

    /// <summary>
    /// The plural form of GetInventoryBarCodeOwnerRequest, taking a List of codes where that
    /// request takes one BarCode string.
    /// </summary>
    public class GetInventoryBarCodeOwnersRequest : IRequest, IPolymorphicModel
    {
        public required List<string> BarCodes { get; set; }
    }

    /// <summary>
    /// The only paging request in the document without a SortInfo member; Codes is its sole filter.
    /// </summary>
    public class GetInventoryBarcodePageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        public Optional<List<string>> Codes { get; set; }
        public required int Count { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
    }

    public class GetInventoryClaimPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Cost price, quantity and sales price filters are ranges of decimal?, so each bound of a
        /// range can itself be null.
        /// </summary>
        public Optional<Range<decimal?>> CostPrice { get; set; }
        public required int Count { get; set; }
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Optional<IList<int>> CustomerIds { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }
        public Optional<IList<int>> ProductIds { get; set; }
        public Optional<IList<int>> ProductInstanceIds { get; set; }
        public Optional<IList<int>> ProductVariantIds { get; set; }
        public Optional<Range<decimal?>> Quantity { get; set; }
        public Optional<string> ReasonText { get; set; }
        public Optional<Range<decimal?>> SalesPrice { get; set; }
        public IList<InventoryClaimSortInfo> SortInfo { get; set; }
        public Optional<IList<InventoryExternalReference>> SourceReferences { get; set; }

        /// <summary>
        /// Starts SortInfo as an empty list, as the attachment and e-bike connection page requests
        /// do.
        /// </summary>
        public GetInventoryClaimPageRequest()
        {
            this.SortInfo = new List<InventoryClaimSortInfo>();
        }
    }

    public class GetInventoryClaimRequest : IRequest, IPolymorphicModel
    {
        public required int Id { get; set; }
    }

    public class GetInventoryDocumentTypeRequest : IRequest, IPolymorphicModel
    {
        public required int Id { get; set; }
    }

    /// <summary>
    /// Another member-less request; the type alone names the query.
    /// </summary>
    public class GetInventoryDocumentTypesRequest : IRequest, IPolymorphicModel
    {
    }
}

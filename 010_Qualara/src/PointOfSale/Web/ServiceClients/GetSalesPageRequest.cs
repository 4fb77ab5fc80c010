/*
 * Paged search over sales. Count and Offset are required. Every other property is an optional
 * filter or option: text patterns, id lists, state and kind lists, and date and amount ranges.
 * PropertiesToLoad takes a SaleProperties value, the same type GetSaleRequest uses, and SortInfo
 * holds the ordering entries.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a pagable list of SaleInfos.
public class GetSalesPageRequest :
    IRequest,
    IPolymorphicModel,
    IGetEntryPageRequestBase
{
    public ApiContract.Optional<IList<SaleAcquisitionKind>> AcquisitionKinds { get; set; }
    public ApiContract.Optional<IList<int>> CashRegisterIds { get; set; }
    public ApiContract.Optional<string> CashRegisterPattern { get; set; }

    /// <summary>
    /// Completion, delivery, marked-in-delivery and planned acquisition dates use
    /// NullableDateRangeFilter. Creation and update times use Range&lt;DateTimeOffset?&gt;. These
    /// are different types and cannot be swapped.
    /// </summary>
    public ApiContract.Optional<NullableDateRangeFilter> CompletedAt { get; set; }

    public ApiContract.Optional<IList<string>> CompletedPaymentOptionSystemNames { get; set; }

    public required int Count { get; set; }

    public ApiContract.Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
    public ApiContract.Optional<int> CustomerId { get; set; }

    public ApiContract.Optional<string> CustomerPattern { get; set; }

    public ApiContract.Optional<NullableDateRangeFilter> DeliveredAt { get; set; }
    public ApiContract.Optional<IList<SaleDeliveryState>> DeliveryStates { get; set; }
    /// <summary>
    /// Optional, default = Any
    /// </summary>
    public ApiContract.Optional<BoolFilterOptions> HaveSaleItemsOptions { get; set; }
    public ApiContract.Optional<string> IdentifierPattern { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public ApiContract.Optional<string> InternalNotePattern { get; set; }

    public ApiContract.Optional<NullableDateRangeFilter> MarkedInDeliveryAt { get; set; }
    public required int Offset { get; set; }
    public ApiContract.Optional<string> OperatorPattern { get; set; }

    public ApiContract.Optional<IList<int>> OrganizationalUnitIds { get; set; }

    public ApiContract.Optional<NullableDateRangeFilter> PlannedAcquisitionDate { get; set; }

    public ApiContract.Optional<IList<int>> ProductIds { get; set; }
    public ApiContract.Optional<IList<int>> ProductInstanceIds { get; set; }
    public ApiContract.Optional<SaleProperties> PropertiesToLoad { get; set; }

    public ApiContract.Optional<string> PublicNotePattern { get; set; }
    /// <summary>
    /// SaleIds and StatesToInclude are typed as List, unlike the IList filters, so callers must
    /// assign a concrete List.
    /// </summary>
    public ApiContract.Optional<List<int>> SaleIds { get; set; }

    public ApiContract.Optional<string> SearchPattern { get; set; }
    /// <summary>
    /// Defaults to an empty list, so an unsorted request sends an empty list rather than null.
    /// </summary>
    public IList<SaleSortInfo> SortInfo { get; set; } = [];

    public ApiContract.Optional<List<SaleState>> StatesToInclude { get; set; }
    /// <summary>
    /// Both the paid total and the total with referenced charges are decimal ranges with nullable
    /// bounds.
    /// </summary>
    public ApiContract.Optional<Range<decimal?>> TotalPaid { get; set; }
    public ApiContract.Optional<Range<decimal?>> TotalWithReferencedCharges { get; set; }
    public ApiContract.Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
}

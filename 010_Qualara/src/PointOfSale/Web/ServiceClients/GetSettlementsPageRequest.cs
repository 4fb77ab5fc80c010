using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a pageable list of SettlementInfos.
public class GetSettlementsPageRequest
    : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
{
    /// <summary>
    /// Every filter is Optional, so only the filters that are sent narrow the page.
    /// </summary>
    public ApiContract.Optional<string> AppendixNumbersPattern { get; set; }

    public ApiContract.Optional<Range<decimal?>> CashAmountAtOpening { get; set; }

    public ApiContract.Optional<IList<int>> CashRegisterIds { get; set; }

    /// <summary>
    /// Count and Offset are required and pick the page window.
    /// </summary>
    public required int Count { get; set; }

    public ApiContract.Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    // schließe diese status NICHT ein in das abfrage
    public ApiContract.Optional<IList<SettlementState>> ExcludeStates { get; set; }

    // Filter, die sich auf den Prozess eines Kassabschlusses beziehen (i.g. Inventur oder Erstellen der Schlussabrechnung)

    public ApiContract.Optional<Range<int?>> FirstCreatedSaleIdentifierNumeric { get; set; }

    /// <summary>
    /// Pattern filters are strings; Ids and CashRegisterIds match exact values.
    /// </summary>
    public ApiContract.Optional<string> IdentifierPattern { get; set; }
    public ApiContract.Optional<IList<int>> Ids { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    /// <summary>
    /// Nullable int bounds leave either end of the numeric identifier range open.
    /// </summary>
    public ApiContract.Optional<Range<int?>> LastCreatedSaleIdentifierNumeric { get; set; }
    public required int Offset { get; set; }
    public ApiContract.Optional<string> OperatorPattern { get; set; }
    public ApiContract.Optional<IList<int>> OrganizationalUnitIds { get; set; }
    // Es handelt sich um die Operation "Create settlement"

    public ApiContract.Optional<NullableDateRangeFilter> PerformedAt { get; set; }
    /// <summary>
    /// Optional free search; it can be sent together with the other patterns.
    /// </summary>
    public ApiContract.Optional<string> SearchPattern { get; set; }

    /// <summary>
    /// If specified: inclusive, part of the filter "settlement date is in the range ..."
    /// </summary>
    public ApiContract.Optional<DateTimeOffset> SettlementDateFrom { get; set; }

    /// <summary>
    /// If specified: exclusive, part of the filter "settlement date is in the range ..."
    /// </summary>
    public ApiContract.Optional<DateTimeOffset> SettlementDateTo { get; set; }
    /// <summary>
    /// Starts empty, so the sort list is never null unless a caller sets it so.
    /// </summary>
    public IList<SettlementSortInfo> SortInfo { get; set; } = [];
    /// <summary>
    /// Optional states to keep, set apart from ExcludeStates above.
    /// </summary>
    public ApiContract.Optional<List<SettlementState>> States { get; set; }
    public ApiContract.Optional<Range<decimal?>> TotalCashAmount { get; set; }
    public ApiContract.Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
}

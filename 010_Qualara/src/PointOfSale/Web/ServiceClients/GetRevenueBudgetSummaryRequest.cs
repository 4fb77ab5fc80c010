using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// returns the summery of the od week summery of all revenue budget elements
public class GetRevenueBudgetSummaryRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Represents the date, which determines the ISO-Week.
    /// </summary>
    public required DateTimeOffset Date { get; set; }

    /// <summary>
    /// Represents the revenue source elements, from which the summary is built.
    /// </summary>
    public required RevenueSources RevenueSources { get; set; }

    /// <summary>
    /// Filters the budget items by the given organizational units.
    /// </summary>
    public required IList<int> StockOuIds { get; set; }

    /* DO NOT add ToString! */
}

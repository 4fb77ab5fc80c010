using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

// month view of the revenue budget summary
public class GetRevenueBudgetMonthViewRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Represents the month of the year (1-12).
    /// </summary>
    public required int Month { get; set; }

    /// <summary>
    /// Required stock unit; Month and Year choose the month shown.
    /// </summary>
    public required int StockOrganizationalUnitId { get; set; }

    /// <summary>
    /// Represents the year.
    /// </summary>
    public required int Year { get; set; }
}

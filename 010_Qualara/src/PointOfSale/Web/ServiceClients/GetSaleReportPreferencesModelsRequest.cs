using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns all SaleReportPreferencesModels aggregating the requested sale.
public class GetSaleReportPreferencesModelsRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required id of the sale for which report preferences are returned.
    /// </summary>
    public required int SaleId { get; set; }
}

/*
 * Asks for custom product data belonging to one product dashboard tab.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCustomProductsDataByProductDashboardTabIdRequest : IRequest
    {
        public required int ProductDashboardTabId { get; set; }
    }
}

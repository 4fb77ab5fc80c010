/*
 * Asks for the best-selling products, limited to TakeCount of them.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetBestSellingProductsRequest : IRequest
    {
        public required int TakeCount { get; set; }
    }
}

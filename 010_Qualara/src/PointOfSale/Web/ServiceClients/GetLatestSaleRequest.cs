/*
 * Asks for the latest sale of one cash register that is in the given SaleState.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetLatestSaleRequest : IRequest
    {
        public required int CashRegisterId { get; set; }

        public required SaleState SaleState { get; set; }
    }
}

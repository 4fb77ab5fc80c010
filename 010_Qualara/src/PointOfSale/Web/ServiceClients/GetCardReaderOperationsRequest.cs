/*
 * Asks for the card reader operations recorded for one sale.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCardReaderOperationsRequest : IRequest
    {
        public required int SaleId { get; set; }
    }
}

/*
 * Asks for the ExchangeLabelModel of one exchange label by its Id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetExchangeLabelModelRequest : IRequest
    {
        public required int Id { get; set; }
    }
}

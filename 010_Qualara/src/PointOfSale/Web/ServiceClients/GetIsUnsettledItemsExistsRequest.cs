/*
 * Asks whether unsettled items exist for one cash register.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetIsUnsettledItemsExistsRequest : IRequest
    {
        public required int CashRegisterId { get; set; }
    }
}

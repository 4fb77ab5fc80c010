/*
 * Asks for the initial Msi value keyed by the required OuId.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetInitialMsiRequest : IRequest
    {
        public required int OuId { get; set; }
    }
}

/*
 * Asks for one data health check by its required HealthCheckId.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetDataHealthCheckRequest : IRequest
    {
        public required int HealthCheckId { get; set; }
    }
}

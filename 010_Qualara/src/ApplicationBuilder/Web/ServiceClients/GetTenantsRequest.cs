/*
 * Request for tenants whose only field is an Optional-wrapped TenantProperties value naming the
 * properties to load.
 */
#nullable enable
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetTenantsRequest : IRequest
    {
        public Optional<TenantProperties> PropertiesToLoad { get; set; }
    }
}

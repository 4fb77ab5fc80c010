/*
 * Requests redeployment for the tenant described by the required TenantDescriptor, a type from the
 * tenant contract namespace.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RequestRedeploymentCommand : ICommand
    {
        public required TenantDescriptor TenantDescriptor { get; set; }
    }
}

/*
 * Asks whether one feature, named by FeatureSystemName, is selected for one tenant, named by
 * TenantDomainName; both members are required.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class IsFeatureSelectedForTenantRequest : IRequest
    {
        public required string FeatureSystemName { get; set; }
        public required string TenantDomainName { get; set; }
    }
}

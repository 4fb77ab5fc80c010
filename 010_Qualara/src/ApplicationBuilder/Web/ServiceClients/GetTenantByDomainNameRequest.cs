/*
 * Looks up a tenant by its required domain name, with an Optional-wrapped flag for including
 * features.
 */
#nullable enable
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetTenantByDomainNameRequest : IRequest
    {
        public required string DomainName { get; set; }

        public Optional<bool> IncludeFeatures { get; set; }
    }
}

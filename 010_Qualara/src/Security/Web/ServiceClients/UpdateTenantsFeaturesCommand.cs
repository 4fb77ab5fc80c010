/*
 * Command carrying a required list of FeatureName values and a TenantDescriptor; the
 * TenantDescriptor is wrapped in Optional and is the only member that may go unset, and the result
 * type is Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdateTenantsFeaturesCommand
        : ICommandWithResult<Unit>
    {
        public required IList<FeatureName> Features { get; set; }
        public Optional<TenantDescriptor> TenantDescriptor { get; set; }
    }
}

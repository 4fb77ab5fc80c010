/*
 * Command scoped to a whole tenant: it carries only a required TenantDescriptor and no user ids.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Security.Web.ServiceClients
{
    public class DisableAllUsersCommand :
        ICommand
    {
        public required TenantDescriptor Tenant
        {
            get;
            set;
        }
    }
}

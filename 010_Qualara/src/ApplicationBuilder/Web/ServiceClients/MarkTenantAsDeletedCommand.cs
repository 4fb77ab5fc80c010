/*
 * Sets the deleted mark of the tenant named by TenantDomainName; MarkAsDeleted is required, so
 * even false must be stated.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class MarkTenantAsDeletedCommand : ICommand
    {
        public required bool MarkAsDeleted { get; set; }
        public required string TenantDomainName { get; set; }
    }
}

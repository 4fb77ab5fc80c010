/*
 * Command whose only input is the required organizational unit id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class PropagateFilteredIpAddressesCommand
        : ICommand
    {
        public required int OrganizationalUnitId { get; set; }
    }
}

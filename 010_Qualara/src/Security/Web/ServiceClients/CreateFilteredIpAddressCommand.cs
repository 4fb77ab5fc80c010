/*
 * Command carrying an IP address string and an organizational unit id, both required, plus an
 * Optional description. It implements ICommand rather than ICommandWithResult, so it declares no
 * typed result.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class CreateFilteredIpAddressCommand :
        ICommand
    {
        public Optional<string> Description
        {
            get;
            set;
        }

        public required string IpAddress
        {
            get;
            set;
        }

        public required int OrganizationalUnitId
        {
            get;
            set;
        }
    }
}

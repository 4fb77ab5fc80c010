/*
 * Edits one filtered IP address by its required id; Description and IpAddress are Optional, so
 * either may be left out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdateFilteredIpAddressCommand
        : ICommand
    {
        public Optional<string> Description { get; set; }
        public required int FilteredIpAddressId { get; set; }
        public Optional<string> IpAddress { get; set; }
    }
}

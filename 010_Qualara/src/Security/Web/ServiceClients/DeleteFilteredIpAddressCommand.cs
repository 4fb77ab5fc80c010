/*
 * Command naming one filtered IP address by its required id. It implements plain ICommand.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class DeleteFilteredIpAddressCommand :
        ICommand
    {
        public required int FilteredIpAddressId
        {
            get;
            set;
        }
    }
}

/*
 * Command carrying the required UserName to switch to on behalf.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class SwitchUserOnBehalf
        : ICommand
    {
        public required string UserName { get; set; }
    }
}

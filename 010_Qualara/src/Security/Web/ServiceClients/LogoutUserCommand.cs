/*
 * Command naming a user; required makes every object initializer set UserName.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class LogoutUserCommand
        : ICommand
    {
        public required string UserName { get; set; }
    }
}

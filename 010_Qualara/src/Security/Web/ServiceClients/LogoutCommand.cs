/*
 * Logout command whose only parameter, LogoutAllSessions, is an Optional bool rather than a plain
 * flag.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class LogoutCommand
        : ICommand
    {
        public Optional<bool> LogoutAllSessions { get; set; }
    }
}

/*
 * Carries only the required NewPassword string; no user is named here.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class ResetPasswordCommand
        : ICommand
    {
        public required string NewPassword { get; set; }
    }
}

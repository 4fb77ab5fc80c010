/*
 * Command carrying only a one-time password, with no user id, and returning a
 * DisableTwoFaResultCode.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Security.Web.ServiceClients
{
    public class DisableTwoFaForCurrentUserCommand :
        ICommandWithResult<DisableTwoFaResultCode>
    {
        public required string OneTimePassword
        {
            get;
            set;
        }
    }
}

/*
 * Command that targets another user by id and carries a password rather than a one-time password.
 * It returns a DisableTwoFaResultCode.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Security.Web.ServiceClients
{
    public class DisableTwoFaForOtherUserCommand :
        ICommandWithResult<DisableTwoFaResultCode>
    {
        public required string Password
        {
            get;
            set;
        }

        public required int UserId
        {
            get;
            set;
        }
    }
}

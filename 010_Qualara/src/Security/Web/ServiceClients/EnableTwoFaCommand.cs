/*
 * Command for TwoFa that pairs a secret key with a one-time password for a user id. All three
 * members are required, and the result is an EnableTwoFaResultCode.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Security.Web.ServiceClients
{
    public class EnableTwoFaCommand :
        ICommandWithResult<EnableTwoFaResultCode>
    {
        public required string OneTimePassword
        {
            get;
            set;
        }

        public required string SecretKey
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

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Returns a ChangePasswordResultCode so the caller learns whether the password was accepted.
    /// </summary>
    public class SetPasswordCommand
        : ICommandWithResult<ChangePasswordResultCode>
    {
        /// <summary>
        /// The raw new password.
        /// Note that it will not be stored.
        /// Instead, just the salt and
        /// the salted hash (= derived key)
        /// will be stored in the database.
        /// </summary>
        public required string NewPassword { get; set; }

        public required int UserId { get; set; }
    }
}

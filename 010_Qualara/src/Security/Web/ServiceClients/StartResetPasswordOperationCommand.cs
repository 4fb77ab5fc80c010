using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Starts a reset password operation for a user found by name or e-mail within the tenant.
    /// </summary>
    public class StartResetPasswordOperationCommand
        : ICommand
    {
        /// <summary>
        /// Name of the tenant that owns the
        /// user account of which you want
        /// and reset the password
        /// </summary>
        public required string TenantDomainName { get; set; }

        /// <summary>
        /// Either the login name or the e-mail address of the user.
        /// </summary>
        public required string UserNameOrEMail { get; set; }
    }
}

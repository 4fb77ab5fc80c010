using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Tenant is required, so the same user name can be resolved within the right tenant.
    /// </summary>
    public class RequestResetPasswordCommand
        : ICommand
    {
        public required string Tenant { get; set; }

        /// <summary>
        /// Either the login name or the e-mail address of the user.
        /// </summary>
        public required string UserNameOrEMail { get; set; }
    }
}

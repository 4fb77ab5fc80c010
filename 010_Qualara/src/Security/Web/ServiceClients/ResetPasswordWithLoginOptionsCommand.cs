using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// LoginOptionId selects the login option whose password is reset within the named tenant.
    /// </summary>
    public class ResetPasswordWithLoginOptionsCommand
        : ICommand
    {
        public required int LoginOptionId { get; set; }
        public required string TenantDomainName { get; set; }

        /// <summary>
        /// Either the login name or the e-mail address of the user.
        /// </summary>
        public required string UserNameOrEMail { get; set; }
    }
}

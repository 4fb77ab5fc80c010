/*
 * Login option preset bound to a user by UserId, with a LoginOptionKind, a display name and flags
 * for default, enabled and reset password support; the debugger display shows Id.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    [DebuggerDisplay("PredefinedUserLoginOption Id={Id}")]
    public class PredefinedUserLoginOption
    {
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public bool IsDefault { get; set; }
        public bool IsEnabled { get; set; }
        public LoginOptionKind Kind { get; set; }
        public bool SupportsResetPassword { get; set; }
        public int UserId { get; set; }
    }
}

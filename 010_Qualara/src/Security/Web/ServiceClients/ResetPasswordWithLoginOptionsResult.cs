/*
 * Result code from ResetPasswordWithLoginOptionsResultCodes plus a free-text Message.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class ResetPasswordWithLoginOptionsResult
    {
        public string Message { get; set; }

        public ResetPasswordWithLoginOptionsResultCodes ResultCode { get; set; }
    }
}

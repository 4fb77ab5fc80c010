/*
 * Pairs a LoginResult with a LogOutOfTemplateResultKind value; both are settable and start at
 * their defaults.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Security.Web.ServiceClients
{
    public class LogOutOfTemplateResult
    {
        public LoginResult LoginResult { get; set; }
        public LogOutOfTemplateResultKind ResultKind { get; set; }
    }
}

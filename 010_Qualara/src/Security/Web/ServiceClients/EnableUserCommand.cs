/*
 * Counterpart of DisableUserCommand: it takes a required TrusteeReference, returns Unit and also
 * implements IMayDependOnInputCommand with TrusteeReference.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class EnableUserCommand :
        ICommandWithResult<Unit>,
        IMayDependOnInputCommand<TrusteeReference>
    {
        public required TrusteeReference Trustee
        {
            get;
            set;
        }
    }
}

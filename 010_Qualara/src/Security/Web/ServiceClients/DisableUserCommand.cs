/*
 * Command acting on the trustee given by a TrusteeReference, returning Unit. It also implements
 * IMayDependOnInputCommand, whose type argument matches the type of Trustee.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class DisableUserCommand :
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

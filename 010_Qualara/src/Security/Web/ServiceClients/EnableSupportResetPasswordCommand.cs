/*
 * Command naming a login option by its required id, with Unit as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class EnableSupportResetPasswordCommand :
        ICommandWithResult<Unit>
    {
        public required int LoginOptionId
        {
            get;
            set;
        }
    }
}

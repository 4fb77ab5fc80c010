using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Deletes a Seldatix login option, given by its entity id.
    /// </summary>
    public class DeleteSeldatixLoginOptionCommand :
        ICommandWithResult<Unit>
    {
        public required int EntityId
        {
            get;
            set;
        }
    }
}

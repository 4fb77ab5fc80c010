/*
 * Command that deletes a group by its required id and reports a DeleteResultCode instead of Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class DeleteGroupCommand :
        ICommandWithResult<DeleteResultCode>
    {
        public required int GroupId
        {
            get;
            set;
        }
    }
}

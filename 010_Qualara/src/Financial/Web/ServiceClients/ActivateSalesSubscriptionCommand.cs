/*
 * Command on the sales subscription given by EntityId, declared as returning Unit through both
 * ICommandWithResult and IReturnResultContract.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ActivateSalesSubscriptionCommand : ICommandWithResult<Unit>, ICommand, IRequest, IReturnResultContract<Unit>
    {
        public required int EntityId { get; set; }
    }
}

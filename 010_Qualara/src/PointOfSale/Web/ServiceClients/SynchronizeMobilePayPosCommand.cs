/*
 * Command with a Unit result, so no value returns, identifying the store by a required id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SynchronizeMobilePayPosCommand : ICommandWithResult<Unit>
    {
        public required int StoreId { get; set; }
    }
}

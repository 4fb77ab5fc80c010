/*
 * Parameterless command typed to return Unit, so callers get a result that carries no data.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class EnqueueSyncSalesPricesCommand: ICommandWithResult<Unit>
{
}

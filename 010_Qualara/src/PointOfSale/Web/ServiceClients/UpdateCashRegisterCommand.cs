/*
 * Command with a Unit result applying a list of cash register model updates to the register given
 * by EntityId; here the constructor starts ModelUpdates empty instead of requiring it.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UpdateCashRegisterCommand : ICommandWithResult<Unit>
    {
        public UpdateCashRegisterCommand()
        {
            ModelUpdates = new();
        }

        public required int EntityId { get; set; }

        public List<IModelUpdateContract<CashRegister>> ModelUpdates { get; set; }
    }
}

/*
 * Command that updates the dispatch chosen by the required EntityId through a list of model
 * updates; unlike most update commands here it returns UpdateDispatchResult. The constructor
 * starts the list empty.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateDispatchCommand : ICommandWithResult<UpdateDispatchResult>
    {
        public required int EntityId { get; set; }

        public List<IModelUpdateContract<Dispatch>> ModelUpdates { get; set; }

        public UpdateDispatchCommand() : base()
        {
            ModelUpdates = new List<IModelUpdateContract<Dispatch>>();
        }
    }
}

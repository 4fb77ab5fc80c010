/*
 * Command pairing a required EntityId with Layout model updates and returning Unit; the
 * constructor starts the update list empty, not null.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public class UpdateLayoutCommand : ICommandWithResult<Unit>
    { 
        public required int EntityId { get; set; }

        public List<IModelUpdateContract<Layout>> ModelUpdates { get; set; }

        public UpdateLayoutCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Layout>>();
        }
    }
}

/*
 * Command pairing a required EntityId with LayoutGroup model updates and returning Unit; the
 * constructor starts that update list empty rather than null.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.Actors.Web.ServiceClients
{
    public class UpdateLayoutGroupCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }

        public List<IModelUpdateContract<LayoutGroup>> ModelUpdates { get; set; }

        public UpdateLayoutGroupCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<LayoutGroup>>();
        }
    }
}

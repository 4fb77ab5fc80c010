/*
 * Command to pair a role with a layout by their ids. Like the relation commands, it implements
 * IMayDependOnInputCommand<int>.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateLayoutRoleCommand : ICommandWithResult<int>, IMayDependOnInputCommand<int>
    {
        public required int LayoutId { get; set; }

        public List<IModelUpdateContract<LayoutRole>> ModelUpdates { get; set; }

        public required int RoleId { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public CreateLayoutRoleCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<LayoutRole>>();
        }
    }
}

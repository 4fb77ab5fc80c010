/*
 * Update command for a permission type chosen by the required SystemName, holding
 * IModelUpdateContract<PermissionType> items in ModelUpdates; its result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdatePermissionTypeCommand
        : ICommandWithResult<Unit>
    {
        /// <summary>
        /// The list is created empty here, so it is not null right after construction.
        /// </summary>
        public UpdatePermissionTypeCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<PermissionType>>();
        }

        public List<IModelUpdateContract<PermissionType>> ModelUpdates { get; set; }
        public required string SystemName { get; set; }
    }
}

/*
 * Update command for a predefined user login option chosen by the required EntityId; ModelUpdates
 * holds contracts such as PredefinedUserLoginOptionModelUpdate, and the result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdatePredefinedUserLoginOptionCommand
        : ICommandWithResult<Unit>
    {
        /// <summary>
        /// ModelUpdates begins as an empty list, ready to take updates.
        /// </summary>
        public UpdatePredefinedUserLoginOptionCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<PredefinedUserLoginOption>>();
        }

        public required int EntityId { get; set; }
        public List<IModelUpdateContract<PredefinedUserLoginOption>> ModelUpdates { get; set; }
    }
}

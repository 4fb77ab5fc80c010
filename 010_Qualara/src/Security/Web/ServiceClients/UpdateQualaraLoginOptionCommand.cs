/*
 * Same layout as the predefined option update, but the contracts target LoginOption; the option is
 * chosen by the required EntityId, and the result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdateQualaraLoginOptionCommand
        : ICommandWithResult<Unit>
    {
        /// <summary>
        /// An empty list at construction means appending needs no null check.
        /// </summary>
        public UpdateQualaraLoginOptionCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<LoginOption>>();
        }

        public required int EntityId { get; set; }
        public List<IModelUpdateContract<LoginOption>> ModelUpdates { get; set; }
    }
}

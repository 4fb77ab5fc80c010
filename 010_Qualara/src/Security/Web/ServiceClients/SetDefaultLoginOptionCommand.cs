/*
 * Command naming one login option by the required EntityId; its declared result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class SetDefaultLoginOptionCommand
        : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
    }
}

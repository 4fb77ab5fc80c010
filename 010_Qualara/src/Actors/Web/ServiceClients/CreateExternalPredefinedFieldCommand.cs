/*
 * Command to create an external predefined field from only a display name and a system name.
 * Unlike several create commands here, it has no ModelUpdates list.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateExternalPredefinedFieldCommand : ICommandWithResult<CreateResult>
    {
        public required string DisplayName { get; set; }

        public required string SystemName { get; set; }
    }
}

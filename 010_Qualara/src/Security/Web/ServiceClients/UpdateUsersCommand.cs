/*
 * Groups several UpdateUserCommand instances into one command whose result is Unit. The list must
 * be set at creation.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients;

public class UpdateUsersCommand : ICommandWithResult<Unit>
{
    public required List<UpdateUserCommand> UpdateUserCommands { get; set; }
}

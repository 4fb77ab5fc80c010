/*
 * Changes the User given by EntityId through the listed model updates and yields a
 * TrusteeReference. The list starts empty.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using System.Collections.Generic;

namespace Qualara.Security.Web.ServiceClients;

public class UpdateUserCommand : ICommandWithResult<TrusteeReference>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<User>> ModelUpdates { get; set; }

    public UpdateUserCommand()
    {
        ModelUpdates = [];
    }
}

/*
 * Command updating the interaction type whose id is EntityId with a required list of model
 * updates.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class UpdateAiInteractionTypeCommand : ICommand
{
    public required int EntityId { get; set; }

    public required IList<IModelUpdateContract<AiInteractionType>> ModelUpdates { get; set; }
}

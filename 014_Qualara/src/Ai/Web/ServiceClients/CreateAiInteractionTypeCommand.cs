/*
 * Command creating an AI interaction type from a system name, a system prompt and a required list
 * of model updates for that type.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class CreateAiInteractionTypeCommand : ICommand
{
    public required IList<IModelUpdateContract<AiInteractionType>>
        ModelUpdates
    {
        get;
        set;
    }

    public required string SystemName { get; set; }

    public required string SystemPrompt { get; set; }
}

/*
 * Model update adding a tool to an interaction type; description, input schema string and system
 * name are all required.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class CreateAiToolModelUpdate : IModelUpdateContract<AiInteractionType>
{
    public required string Description { get; set; }

    public required string InputSchemaJson { get; set; }

    public required string SystemName { get; set; }
}

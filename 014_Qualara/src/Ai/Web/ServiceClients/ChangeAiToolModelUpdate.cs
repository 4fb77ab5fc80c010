/*
 * Model update, typed against the interaction type, that changes the tool named by the required
 * ToolId; description and schema are Optional.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class ChangeAiToolModelUpdate : IModelUpdateContract<AiInteractionType>
{
    public Optional<string> Description { get; set; }

    public Optional<string> InputSchemaJson { get; set; }

    public required int ToolId { get; set; }
}

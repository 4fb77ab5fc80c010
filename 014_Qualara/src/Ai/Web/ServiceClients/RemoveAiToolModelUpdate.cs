/*
 * Model update removing the tool identified by ToolId from an interaction type.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class RemoveAiToolModelUpdate : IModelUpdateContract<AiInteractionType>
{
    public required int ToolId { get; set; }
}

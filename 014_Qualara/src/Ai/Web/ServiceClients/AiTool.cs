/*
 * An AI tool: system name, description and input schema string, tied to its interaction type by id
 * and by navigation property.
 */
using System.Diagnostics;

namespace Qualara.Ai.Web.ServiceClients;

[DebuggerDisplay("AiTool Id={Id} SystemName={SystemName}")]
public class AiTool
{
    public AiInteractionType? AiInteractionType { get; set; }

    public int AiInteractionTypeId { get; set; }

    public required string Description { get; set; }

    public int Id { get; set; }

    public required string InputSchemaJson { get; set; }

    public required string SystemName { get; set; }
}

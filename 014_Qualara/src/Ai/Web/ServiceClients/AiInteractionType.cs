/*
 * An AI interaction type: system name, system prompt, reply-language flag and its tools.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.Json;

namespace Qualara.Ai.Web.ServiceClients;

[DebuggerDisplay("AiInteractionType Id={Id} SystemName={SystemName}")]
public class AiInteractionType
{
    public AiInteractionType()
    {
        // Starts Tools as an empty list, so a new instance has a non-null list to add to.
        Tools = new List<AiTool>();
    }

    public int Id { get; set; }

    public bool PreferUiCultureForReplyLanguage { get; set; }

    public required string SystemName { get; set; }

    public required string SystemPrompt { get; set; }

    public List<AiTool> Tools { get; set; }
}

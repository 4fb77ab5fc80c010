/*
 * An AI message: a role plus an ordered list of content blocks, empty when constructed.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Qualara.Ai.Web.ServiceClients;

public class AiMessage
{
    public AiMessage()
    {
        ContentBlocks = new List<AiContentBlock>();
    }

    public List<AiContentBlock> ContentBlocks { get; set; }

    public AiInteractionRoleKind Role { get; set; }
}

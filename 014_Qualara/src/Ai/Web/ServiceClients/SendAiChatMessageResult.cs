/*
 * Reply to a chat message: response content blocks plus flags for a refusal and for a requested
 * tool use.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Ai.Web.ServiceClients;

public class SendAiChatMessageResult
{
    public IReadOnlyList<IChatResponseContentBlock> ContentBlocks { get; set; }

    public bool IsRefused { get; set; }

    public bool IsToolUseRequested { get; set; }
}

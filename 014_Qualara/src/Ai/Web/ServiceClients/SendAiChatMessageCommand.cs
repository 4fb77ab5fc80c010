/*
 * Command sending a required list of AI messages to the chat whose id is AiChatId.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class SendAiChatMessageCommand : ICommand
{
    public required int AiChatId { get; set; }

    public required List<AiMessage> Messages { get; set; }
}

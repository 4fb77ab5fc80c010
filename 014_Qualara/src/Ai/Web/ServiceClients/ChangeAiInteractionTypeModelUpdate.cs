/*
 * Model update changing an AI interaction type's reply-language flag and system prompt, each held
 * as an Optional value.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Ai.Web.ServiceClients;

public class ChangeAiInteractionTypeModelUpdate : IModelUpdateContract<AiInteractionType>
{
    public Optional<bool> PreferUiCultureForReplyLanguage { get; set; }

    public Optional<string> SystemPrompt { get; set; }
}

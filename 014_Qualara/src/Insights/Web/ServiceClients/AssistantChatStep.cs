/*
 * One step of an assistant chat: chat and organizational unit ids, state, reply text, refusal and
 * empty-reply flags, iteration count, error text, UI culture name, and creation and update audit
 * info.
 */
using System.Diagnostics;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Insights.Web.ServiceClients;

[DebuggerDisplay("AssistantChatStep Id={Id}")]
public class AssistantChatStep
{
    public int ChatId { get; set; }

    public ModificationInfo CreatedInfo { get; set; }

    public string Error { get; set; }

    public int Id { get; set; }

    public bool IsEmptyReply { get; set; }

    public bool IsRefused { get; set; }

    public int IterationCount { get; set; }

    public int OrganizationalUnitId { get; set; }

    public string ReplyText { get; set; }

    public AssistantChatStepState State { get; set; }

    /// <summary>
    /// The only required member, so every object initializer must set it.
    /// </summary>
    public required string UiCultureName { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}

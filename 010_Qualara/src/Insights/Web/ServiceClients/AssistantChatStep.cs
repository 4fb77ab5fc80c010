using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// One assistant turn in a chat; it records the reply, the outcome flags and the error, if any.
/// </summary>
[DebuggerDisplay("AssistantChatStep Id={Id}")]
public class AssistantChatStep
{
    /// <summary>
    /// The identity of the chat this step belongs to.
    /// </summary>
    public int ChatId { get; set; }

    /// <summary>
    /// The creation info of this step, giving insight into the creation details.
    /// </summary>
    public ModificationInfo CreatedInfo { get; set; } = null!;

    /// <summary>
    /// The internal error record of this step, if any.
    /// </summary>
    public string? Error { get; set; }
    
    /// <summary>
    /// The unique identity of this AssistantChatStep.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// If True, the reply from the assistant was empty (whitespace or null).
    /// </summary>
    public bool IsEmptyReply { get; set; }

    /// <summary>
    /// True, if the assistant has refused to create a proposal.
    /// </summary>
    public bool IsRefused { get; set; }

    /// <summary>
    /// A count of the LLM iterations executed for this step.
    /// </summary>
    public int IterationCount { get; set; }

    /// <summary>
    /// The organizational unit id the step is located at.
    /// </summary>
    public int OrganizationalUnitId { get; set; }

    /// <summary>
    /// The raw reply from the assistant for this step.
    /// </summary>
    public string? ReplyText { get; set; }

    /// <summary>
    /// The current state of execution of this step.
    /// </summary>
    public AssistantChatStepState State { get; set; }

    /// <summary>
    /// The UI culture at execution.
    /// </summary>
    /// <example>en-US</example>
    public required string UiCultureName { get; set; }

    /// <summary>
    /// The update info of this step, giving insight into the last modification details.
    /// </summary>
    public ModificationInfo UpdatedInfo { get; set; } = null!;
}

/// <summary>
/// Bundles a step with what it produced; Proposal and CreateResult stay null when the step produced
/// none.
/// </summary>
public class AssistantChatStepModel
{
    public IAssistantCreateResult? CreateResult { get; set; }
    public IAssistantProposal? Proposal { get; set; }
    /// <summary>
    /// Set to null! so the property compiles as non-nullable; the server is expected to always fill
    /// it.
    /// </summary>
    public AssistantChatStep Step { get; set; } = null!;
}

/// <summary>
/// Push payload for partial assistant text sent while a step is still running, addressed by chat
/// id.
/// </summary>
public class AssistantIntermediateReplyMessagePayload
    : IPushMessagePayload
{
    public required int ChatId { get; set; }
    public required string Text { get; set; }
}

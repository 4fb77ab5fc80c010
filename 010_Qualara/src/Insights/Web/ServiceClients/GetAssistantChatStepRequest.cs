using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Gets an assistant chat step.
/// </summary>
public class GetAssistantChatStepRequest
    : IRequest
{
    /// <summary>
    /// The chat step identity to retrieve.
    /// </summary>
    public required int StepId { get; set; }
}

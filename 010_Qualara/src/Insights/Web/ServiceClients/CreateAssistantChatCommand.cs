using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Creates an assistant chat.
/// </summary>
public class CreateAssistantChatCommand
    : ICommand
    , IRequest
{ }

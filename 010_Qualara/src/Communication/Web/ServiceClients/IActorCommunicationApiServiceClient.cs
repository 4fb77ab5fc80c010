using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.TextSubstitution;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Client for actor communication-related API operations.
/// </summary>
public interface IActorCommunicationApiServiceClient
{
    /// <summary>
    /// Checks if requisitions to send messages to actors are available.
    /// </summary>
    /// <param name="request">
    /// A <code>CheckSendMessageToActorRequisitionsRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<CheckSendMessageToActorRequisitionsResult> CheckSendMessageToActorRequisitions(CheckSendMessageToActorRequisitionsRequest request);

    /// <summary>
    /// Returns placeholders for sending messages to actors to be used in text substitution.
    /// </summary>
    /// <param name="request">
    /// A <code>GetActorMessagePlaceholdersRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<IReadOnlyList<Placeholder>> GetActorMessagePlaceholders(GetActorMessagePlaceholdersRequest request);
    
    /// <summary>
    /// Returns failures of sending messages to actors.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSendMessageToActorFailuresRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Response<GetListResult<SendMessageToActorFailure>> GetSendMessageToActorFailures(GetSendMessageToActorFailuresRequest request);

    /// <summary>
    /// Send messages to actors.
    /// </summary>
    /// <param name="command">
    /// A <code>SendMessageToActorsCommand</code> containing the details for the command.
    /// </param>
    [MustUseReturnValue]
    Response<SendMessageToActorsResult> SendMessageToActors(SendMessageToActorsCommand command);
}

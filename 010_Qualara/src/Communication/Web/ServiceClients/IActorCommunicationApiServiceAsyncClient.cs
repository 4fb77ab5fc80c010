using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.TextSubstitution;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Asynchronous client for actor communication-related API operations.
/// </summary>
public interface IActorCommunicationApiServiceAsyncClient : IActorCommunicationApiServiceClient
{
    /// <summary>
    /// Checks if requisitions to send messages to actors are available.
    /// </summary>
    /// <param name="request">
    /// A <code>CheckSendMessageToActorRequisitionsRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<CheckSendMessageToActorRequisitionsResult>> CheckSendMessageToActorRequisitionsAsync(CheckSendMessageToActorRequisitionsRequest request);

    /// <summary>
    /// Returns placeholders for sending messages to actors to be used in text substitution.
    /// </summary>
    /// <param name="request">
    /// A <code>GetActorMessagePlaceholdersRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<IReadOnlyList<Placeholder>>> GetActorMessagePlaceholdersAsync(GetActorMessagePlaceholdersRequest request);

    /// <summary>
    /// Returns failures of sending messages to actors.
    /// </summary>
    /// <param name="request">
    /// A <code>GetSendMessageToActorFailuresRequest</code> containing the details for the request.
    /// </param>
    [MustUseReturnValue]
    Task<Response<GetListResult<SendMessageToActorFailure>>> GetSendMessageToActorFailuresAsync(GetSendMessageToActorFailuresRequest request);

    /// <summary>
    /// Send messages to actors.
    /// </summary>
    /// <param name="command">
    /// A <code>SendMessageToActorsCommand</code> containing the details for the command.
    /// </param>
    [MustUseReturnValue]
    Task<Response<SendMessageToActorsResult>> SendMessageToActorsAsync(SendMessageToActorsCommand command);
}

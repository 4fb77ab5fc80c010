/*
 * Each chat operation appears twice. The base interface holds the blocking methods, and the
 * derived one holds Task-returning twins that take the same command and yield the same Response
 * type.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Ai.Web.ServiceClients;

/// <summary>
/// The operations of AiChatApiServiceClient (route "aiChat"), which implements this contract.
/// </summary>
public interface IAiChatApiServiceClient
{
    /// <summary>
    /// The Response carries a CreateResult for the new chat.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateResult> CreateAiChat(CreateAiChatCommand command);

    [MustUseReturnValue]
    Response<SendAiChatMessageResult> SendAiChatMessage(SendAiChatMessageCommand command);
}

/// <summary>
/// This extends the blocking contract, so an implementer must supply both forms.
/// </summary>
public interface IAiChatApiServiceAsyncClient : IAiChatApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateAiChatAsync(CreateAiChatCommand command);

    [MustUseReturnValue]
    Task<Response<SendAiChatMessageResult>> SendAiChatMessageAsync(SendAiChatMessageCommand command);
}

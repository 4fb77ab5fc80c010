/*
 * Covers three operations on AI interaction types: create, look up by system name, and update.
 * Each is offered blocking in the base interface and Task-returning in the derived one.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Ai.Web.ServiceClients;

/// <summary>
/// The operations of AiInteractionTypeApiServiceClient (route "aiInteractionType"), which implements this contract.
/// </summary>
public interface IAiInteractionTypeApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateAiInteractionType(CreateAiInteractionTypeCommand command);

    /// <summary>
    /// The lookup takes a system name rather than an id and wraps the type in a GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<AiInteractionType>> GetAiInteractionTypeBySystemName(GetAiInteractionTypeBySystemNameRequest request);

    /// <summary>
    /// Returns Response&lt;Unit&gt;, so the caller learns only whether the update succeeded.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateAiInteractionType(UpdateAiInteractionTypeCommand command);
}

/// <summary>
/// Any implementer must also provide the three blocking methods it inherits.
/// </summary>
public interface IAiInteractionTypeApiServiceAsyncClient : IAiInteractionTypeApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateAiInteractionTypeAsync(CreateAiInteractionTypeCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<AiInteractionType>>> GetAiInteractionTypeBySystemNameAsync(GetAiInteractionTypeBySystemNameRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateAiInteractionTypeAsync(UpdateAiInteractionTypeCommand command);
}

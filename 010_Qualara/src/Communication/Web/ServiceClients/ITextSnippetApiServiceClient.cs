/*
 * Declares the text snippet and text command service calls twice: once blocking and once
 * Task-returning. The asynchronous interface extends the blocking one, so an implementation of it
 * provides both forms. Each call takes one command or request object and returns a Response. The
 * payload inside varies widely: plain bool or int values, result codes, GetResult wrappers, lists,
 * or dedicated result types.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// The operations of TextSnippetApiServiceClient (route "textSnippet"), which implements this contract.
/// </summary>
public interface ITextSnippetApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> ChangeTextSnippetOrder(ChangeTextSnippetOrderCommand command);

    /// <summary>
    /// CheckTextCommandExists and IsTextSnippetUnique both return a bare bool, so the answer is the
    /// Response's value itself rather than a field of a result object.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> CheckTextCommandExists(CheckTextCommandExistsRequest request);

    /// <summary>
    /// Creating a text command yields a CreateResult, while CreateTextSnippet yields a bare int.
    /// Callers therefore read the two creations differently.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateResult> CreateTextCommand(CreateTextCommandCommand command);

    [MustUseReturnValue]
    Response<int> CreateTextSnippet(CreateTextSnippetCommand command);

    /// <summary>
    /// Deletion answers with a DeleteResultCode rather than Unit, so the outcome of the delete
    /// comes back as a code inside the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteTextSnippet(DeleteTextSnippetCommand command);

    [MustUseReturnValue]
    Response<GetResult<TextSnippet>> GetTextSnippet(GetTextSnippetRequest request);

    [MustUseReturnValue]
    Response<DefinedLevelsInfo> GetTextSnippetDefinedLevels(GetTextSnippetDefinedLevelsRequest request);

    [MustUseReturnValue]
    Response<List<EntityDescriptor>> GetTextSnippetDescriptors(GetTextSnippetDescriptorsRequest request);

    /// <summary>
    /// The edit read returns TextSnippetResourceEditModel, a different shape from the TextSnippet
    /// that GetTextSnippet returns, though both come wrapped in GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<TextSnippetResourceEditModel>> GetTextSnippetForEdit(GetTextSnippetForEditRequest request);

    [MustUseReturnValue]
    Response<GetTextSnippetPageResult> GetTextSnippetPage(GetTextSnippetPageRequest request);

    [MustUseReturnValue]
    Response<bool> IsTextSnippetUnique(IsTextSnippetUniqueRequest request);

    /// <summary>
    /// Updating a text command returns Unit, while UpdateTextSnippet returns
    /// TextSnippetUpdateResult, so only the snippet update has a result to inspect.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateTextCommand(UpdateTextCommandCommand command);

    [MustUseReturnValue]
    Response<TextSnippetUpdateResult> UpdateTextSnippet(UpdateTextSnippetCommand command);
}

/// <summary>
/// Mirrors every blocking call with an Async variant that takes the same argument and returns a
/// Task-wrapped Response with the same payload.
/// </summary>
public interface ITextSnippetApiServiceAsyncClient : ITextSnippetApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> ChangeTextSnippetOrderAsync(ChangeTextSnippetOrderCommand command);

    [MustUseReturnValue]
    Task<Response<bool>> CheckTextCommandExistsAsync(CheckTextCommandExistsRequest request);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateTextCommandAsync(CreateTextCommandCommand command);

    [MustUseReturnValue]
    Task<Response<int>> CreateTextSnippetAsync(CreateTextSnippetCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteTextSnippetAsync(DeleteTextSnippetCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<TextSnippet>>> GetTextSnippetAsync(GetTextSnippetRequest request);

    [MustUseReturnValue]
    Task<Response<DefinedLevelsInfo>> GetTextSnippetDefinedLevelsAsync(GetTextSnippetDefinedLevelsRequest request);

    [MustUseReturnValue]
    Task<Response<List<EntityDescriptor>>> GetTextSnippetDescriptorsAsync(GetTextSnippetDescriptorsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<TextSnippetResourceEditModel>>> GetTextSnippetForEditAsync(GetTextSnippetForEditRequest request);

    [MustUseReturnValue]
    Task<Response<GetTextSnippetPageResult>> GetTextSnippetPageAsync(GetTextSnippetPageRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsTextSnippetUniqueAsync(IsTextSnippetUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateTextCommandAsync(UpdateTextCommandCommand command);

    [MustUseReturnValue]
    Task<Response<TextSnippetUpdateResult>> UpdateTextSnippetAsync(UpdateTextSnippetCommand command);
}

/*
 * Declares the UI list state client contracts: a synchronous interface and an async one deriving
 * from it, covering creation, deletion, single and paged reads, the states model, default flags
 * and updates. Each method takes one command or request, returns a Response and carries
 * MustUseReturnValue.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;




using GetResult = Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.ApplicationBuilder.Web.ServiceClients.UiListState>;
using GetUiListStatesModelResult = Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.ApplicationBuilder.Web.ServiceClients.UiListStatesModel>;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface IUiListStateApiServiceClient
{
    /// <summary>
    /// Returns a bare int in the Response, whereas the tab container counterpart returns
    /// CreateResult.
    /// </summary>
    [MustUseReturnValue]
    Response<int> CreateUiListState(CreateUiListStateCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteUiListState(DeleteUiListStateCommand command);

    [MustUseReturnValue]
    Response<GetResult<UiListState>> GetUiListState(GetUiListStateRequest request);

    [MustUseReturnValue]
    Response<UiListStatePageResult> GetUiListStatePage(GetUiListStatePageRequest request);

    [MustUseReturnValue]
    Response<GetResult<UiListStatesModel>> GetUiListStatesModel(GetUiListStatesModelRequest request);

    /// <summary>
    /// This default setter returns a SetUiStateIsDefaultResult payload, while the organizational
    /// unit variant below returns only Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<SetUiStateIsDefaultResult> SetUiListStateIsDefault(SetUiListStateIsDefaultCommand command);

    [MustUseReturnValue]
    Response<Unit> SetUiListStateIsDefaultForOrganizationalUnit(SetUiListStateIsDefaultForOrganizationalUnitCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateUiListState(UpdateUiListStateCommand command);
}

/// <summary>
/// Each async member mirrors one synchronous member with the same parameter type, wrapping the same
/// payload in Task.
/// </summary>
public interface IUiListStateApiServiceAsyncClient : IUiListStateApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateUiListStateAsync(CreateUiListStateCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteUiListStateAsync(DeleteUiListStateCommand command);

    /// <summary>
    /// GetResult and, below, GetUiListStatesModelResult are the file's aliases for
    /// GetResult&lt;UiListState&gt; and GetResult&lt;UiListStatesModel&gt;, so these payloads match
    /// the synchronous ones.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult>> GetUiListStateAsync(GetUiListStateRequest request);

    [MustUseReturnValue]
    Task<Response<UiListStatePageResult>> GetUiListStatePageAsync(GetUiListStatePageRequest request);

    [MustUseReturnValue]
    Task<Response<GetUiListStatesModelResult>> GetUiListStatesModelAsync(GetUiListStatesModelRequest request);

    [MustUseReturnValue]
    Task<Response<SetUiStateIsDefaultResult>> SetUiListStateIsDefaultAsync(SetUiListStateIsDefaultCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SetUiListStateIsDefaultForOrganizationalUnitAsync(SetUiListStateIsDefaultForOrganizationalUnitCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateUiListStateAsync(UpdateUiListStateCommand command);
}

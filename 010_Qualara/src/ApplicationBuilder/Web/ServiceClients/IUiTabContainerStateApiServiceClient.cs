/*
 * Declares the UI tab container state client contracts, a synchronous interface and an async one
 * deriving from it, in the same shape as the list state clients: create, delete, single and paged
 * reads, the states model, default flags and update. Every member returns a Response and is marked
 * MustUseReturnValue.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;





using GetResult = Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.ApplicationBuilder.Web.ServiceClients.UiTabContainerState>;

using GetUiTabContainerStatesModelResult = Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.ApplicationBuilder.Web.ServiceClients.UiTabContainerStatesModel>;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface IUiTabContainerStateApiServiceClient
{
    /// <summary>
    /// Returns CreateResult, whereas CreateUiListState returns a bare int.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateResult> CreateUiTabContainerState(CreateUiTabContainerStateCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteUiTabContainerState(DeleteUiTabContainerStateCommand command);

    [MustUseReturnValue]
    Response<GetResult<UiTabContainerState>> GetUiTabContainerState(GetUiTabContainerStateRequest request);

    [MustUseReturnValue]
    Response<UiTabContainerStatePageResult> GetUiTabContainerStatePage(GetUiTabContainerStatePageRequest request);

    [MustUseReturnValue]
    Response<GetResult<UiTabContainerStatesModel>> GetUiTabContainerStatesModel(GetUiTabContainerStatesModelRequest request);

    /// <summary>
    /// Returns a SetUiStateIsDefaultResult, while the organizational unit variant below returns
    /// only Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<SetUiStateIsDefaultResult> SetUiTabContainerStateIsDefault(SetUiTabContainerStateIsDefaultCommand command);

    /// <summary>
    /// The method name and its command type share the SetUiTanContainerState prefix;
    /// implementations and callers must match it exactly, in both the synchronous and async forms.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> SetUiTanContainerStateIsDefaultForOrganizationalUnit(SetUiTanContainerStateIsDefaultForOrganizationalUnitCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateUiTabContainerState(UpdateUiTabContainerStateCommand command);
}

/// <summary>
/// Extends the synchronous interface, so implementers supply both forms; each async member wraps
/// the same payload as its synchronous twin in Task.
/// </summary>
public interface IUiTabContainerStateApiServiceAsyncClient : IUiTabContainerStateApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateUiTabContainerStateAsync(CreateUiTabContainerStateCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteUiTabContainerStateAsync(DeleteUiTabContainerStateCommand command);

    /// <summary>
    /// GetResult and, below, GetUiTabContainerStatesModelResult are the file's aliases for
    /// GetResult&lt;UiTabContainerState&gt; and GetResult&lt;UiTabContainerStatesModel&gt;, so
    /// these payloads match the synchronous ones.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult>> GetUiTabContainerStateAsync(GetUiTabContainerStateRequest request);

    [MustUseReturnValue]
    Task<Response<UiTabContainerStatePageResult>> GetUiTabContainerStatePageAsync(GetUiTabContainerStatePageRequest request);

    [MustUseReturnValue]
    Task<Response<GetUiTabContainerStatesModelResult>> GetUiTabContainerStatesModelAsync(GetUiTabContainerStatesModelRequest request);

    [MustUseReturnValue]
    Task<Response<SetUiStateIsDefaultResult>> SetUiTabContainerStateIsDefaultAsync(SetUiTabContainerStateIsDefaultCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SetUiTanContainerStateIsDefaultForOrganizationalUnitAsync(SetUiTanContainerStateIsDefaultForOrganizationalUnitCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateUiTabContainerStateAsync(UpdateUiTabContainerStateCommand command);
}

/*
 * Declares the Task-returning form of the ten UiDashboard operations. Because it extends the
 * blocking interface, an implementation has to supply both the blocking form and the Task form of
 * each operation. Each call returns its result inside Response<T>. The MustUseReturnValue mark
 * asks callers to read that response rather than discard it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Task-based UiDashboard calls, extending the blocking client; written from the operations of UiDashboardApiServiceClient.
/// </summary>
public interface IUiDashboardApiServiceAsyncClient : IUiDashboardApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateUiDashboardAsync(CreateUiDashboardCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteUiDashboardAsync(DeleteUiDashboardCommand command);

    [MustUseReturnValue]
    Task<Response<List<UiDashboard>>> GetAccessibleUiDashboardsAsync(GetAccessibleUiDashboardsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<UiDashboard>>> GetUiDashboardAsync(GetUiDashboardRequest request);

    [MustUseReturnValue]
    Task<Response<UiDashboardPagedResult>> GetUiDashboardPageAsync(GetUiDashboardPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<UiDashboard>>> GetUiDashboardsAsync(GetUiDashboardsRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsUiDashboardSystemNameUniqueAsync(IsUiDashboardSystemNameUniqueRequest request);

    /// <summary>
    /// This command and the two below it have nothing to return, so they answer with
    /// Response&lt;Unit&gt;. Success or failure is still carried in the response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> MarkUiDashboardAsNotDefaultAsync(MarkUiDashboardAsNotDefaultCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SetDefaultUiDashboardAsync(SetDefaultUiDashboardCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateUiDashboardAsync(UpdateUiDashboardCommand command);
}

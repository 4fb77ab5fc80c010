/*
 * Declares the blocking form of the UiDashboard operations. Each takes one command or request
 * object and returns its result wrapped in Response<T>. The Task-based interface extends this one,
 * so any change here also changes what an asynchronous client must implement.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Blocking UiDashboard calls; written from the operations of UiDashboardApiServiceClient, which ModuleInit registers under this name.
/// </summary>
public interface IUiDashboardApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateUiDashboard(CreateUiDashboardCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteUiDashboard(DeleteUiDashboardCommand command);

    /// <summary>
    /// Returns a plain list inside the response, while GetUiDashboards wraps its items in
    /// GetListResult.
    /// </summary>
    [MustUseReturnValue]
    Response<List<UiDashboard>> GetAccessibleUiDashboards(GetAccessibleUiDashboardsRequest request);

    [MustUseReturnValue]
    Response<GetResult<UiDashboard>> GetUiDashboard(GetUiDashboardRequest request);

    [MustUseReturnValue]
    Response<UiDashboardPagedResult> GetUiDashboardPage(GetUiDashboardPageRequest request);

    [MustUseReturnValue]
    Response<GetListResult<UiDashboard>> GetUiDashboards(GetUiDashboardsRequest request);

    /// <summary>
    /// The answer to the uniqueness question is the bool inside the response, which is separate
    /// from whether the call itself succeeded.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> IsUiDashboardSystemNameUnique(IsUiDashboardSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> MarkUiDashboardAsNotDefault(MarkUiDashboardAsNotDefaultCommand command);

    [MustUseReturnValue]
    Response<Unit> SetDefaultUiDashboard(SetDefaultUiDashboardCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateUiDashboard(UpdateUiDashboardCommand command);
}

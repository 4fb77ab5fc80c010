/*
 * Declares the client contract for data health checks and their snapshots. It covers running a
 * check, paging and fetching checks and snapshots, and changing a snapshot by recalculating it,
 * postponing it or cancelling a postponement. The async interface inherits the sync one and
 * repeats each call in a Task-returning form, so an implementation supplies both. Results travel
 * in Response<T>, and the three snapshot commands, which have no payload, use Response<Unit>.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IDataHealthCheckApiServiceClient
{
    /// <summary>
    /// Running a check yields a PerformDataHealthCheckResult payload. The page and single reads
    /// below look up checks and snapshots through their own request objects.
    /// </summary>
    [MustUseReturnValue]
    Response<PerformDataHealthCheckResult> PerformDataHealthCheck(PerformDataHealthCheckCommand command);

    [MustUseReturnValue]
    Response<DataHealthCheckPageResult> GetDataHealthCheckPage(GetDataHealthCheckPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<DataHealthCheck>> GetDataHealthCheck(GetDataHealthCheckRequest request);
    
    [MustUseReturnValue]
    Response<DataHealthCheckSnapshotPageResult> GetDataHealthCheckSnapshotPage(GetDataHealthCheckSnapshotPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<DataHealthCheckSnapshot>> GetDataHealthCheckSnapshot(GetDataHealthCheckSnapshotRequest request);

    [MustUseReturnValue]
    Response<Unit> RecalculateDataHealthCheckSnapshot(RecalculateDataHealthCheckSnapshotCommand command);

    /// <summary>
    /// Postponing a snapshot and cancelling that postponement are separate commands. Each reports
    /// only its Response&lt;Unit&gt;.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> PostponeDataHealthCheckSnapshot(PostponeDataHealthCheckSnapshotCommand command);

    [MustUseReturnValue]
    Response<Unit> CancelPostponingDataHealthCheckSnapshot(CancelPostponingDataHealthCheckSnapshotCommand command);
}

/// <summary>
/// Every async member mirrors a sync member of the same name with an Async suffix and takes the
/// same argument type.
/// </summary>
public interface IDataHealthCheckApiServiceAsyncClient : IDataHealthCheckApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<PerformDataHealthCheckResult>> PerformDataHealthCheckAsync(PerformDataHealthCheckCommand command);

    [MustUseReturnValue]
    Task<Response<DataHealthCheckPageResult>> GetDataHealthCheckPageAsync(GetDataHealthCheckPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<DataHealthCheck>>> GetDataHealthCheckAsync(GetDataHealthCheckRequest request);
    
    [MustUseReturnValue]
    Task<Response<DataHealthCheckSnapshotPageResult>> GetDataHealthCheckSnapshotPageAsync(GetDataHealthCheckSnapshotPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<DataHealthCheckSnapshot>>> GetDataHealthCheckSnapshotAsync(GetDataHealthCheckSnapshotRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> RecalculateDataHealthCheckSnapshotAsync(RecalculateDataHealthCheckSnapshotCommand command);
    
    [MustUseReturnValue]
    Task<Response<Unit>> PostponeDataHealthCheckSnapshotAsync(PostponeDataHealthCheckSnapshotCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> CancelPostponingDataHealthCheckSnapshotAsync(CancelPostponingDataHealthCheckSnapshotCommand command);
}

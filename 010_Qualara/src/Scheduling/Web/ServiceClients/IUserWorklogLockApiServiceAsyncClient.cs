using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// API client for user worklog lock.
/// </summary>
public interface IUserWorklogLockApiServiceAsyncClient : IUserWorklogLockApiServiceClient
{
    /// <inheritdoc cref="IUserWorklogLockApiServiceClient.GetUserWorklogLocks"/>
    [MustUseReturnValue]
    Task<Response<IReadOnlyList<KeyedResult<int, UserWorklogLockInfo>>>> GetUserWorklogLocksAsync(
        GetUserWorklogLocksRequest request);

    /// <inheritdoc cref="IUserWorklogLockApiServiceClient.SetUserWorklogLocks"/>
    [MustUseReturnValue]
    Task<Response<Unit>> SetUserWorklogLocksAsync(SetUserWorklogLocksCommand command);
}

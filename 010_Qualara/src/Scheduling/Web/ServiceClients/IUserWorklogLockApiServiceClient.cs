using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// API client for user worklog lock.
/// </summary>
public interface IUserWorklogLockApiServiceClient
{
    /// <summary>
    /// Gets a user worklog locks.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<KeyedResult<int, UserWorklogLockInfo>>> GetUserWorklogLocks(
        GetUserWorklogLocksRequest request);

    /// <summary>
    /// Sets the user worklog locks.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> SetUserWorklogLocks(SetUserWorklogLocksCommand command);
}

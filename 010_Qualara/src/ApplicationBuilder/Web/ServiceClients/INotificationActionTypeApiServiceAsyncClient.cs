/*
 * Declares the awaitable notification action type operations, pairing each inherited blocking
 * member with a Task-returning one that takes the same argument. The two single lookups, one of
 * them by system name, both yield a GetResult. The full list comes back as an IList.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Because it inherits the blocking interface, one implementation serves both call styles.
/// </summary>
public interface INotificationActionTypeApiServiceAsyncClient : INotificationActionTypeApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateNotificationActionTypeAsync(CreateNotificationActionTypeCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<NotificationActionType>>> GetNotificationActionTypeAsync(GetNotificationActionTypeRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<NotificationActionType>>> GetNotificationActionTypeBySystemNameAsync(GetNotificationActionTypeBySystemNameRequest request);

    [MustUseReturnValue]
    Task<Response<IList<NotificationActionType>>> GetNotificationActionTypesAsync(GetNotificationActionTypesRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateNotificationActionTypeAsync(UpdateNotificationActionTypeCommand command);
}

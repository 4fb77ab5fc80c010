/*
 * Declares the blocking notification action type client. Create returns Response<int>, the two
 * single reads return a GetResult, the list read returns an IList, and update returns
 * Response<Unit>.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface INotificationActionTypeApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateNotificationActionType(CreateNotificationActionTypeCommand command);

    [MustUseReturnValue]
    Response<GetResult<NotificationActionType>> GetNotificationActionType(GetNotificationActionTypeRequest request);

    /// <summary>
    /// This has the same result shape as the plain read and differs only in the request type used
    /// to find the item.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<NotificationActionType>> GetNotificationActionTypeBySystemName(GetNotificationActionTypeBySystemNameRequest request);

    [MustUseReturnValue]
    Response<IList<NotificationActionType>> GetNotificationActionTypes(GetNotificationActionTypesRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateNotificationActionType(UpdateNotificationActionTypeCommand command);
}

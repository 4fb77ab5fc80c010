/*
 * Declares the awaitable notification action operations. Each one mirrors a member of the
 * inherited synchronous interface, with the same argument type and a Task around the same
 * response. Because this interface inherits rather than redeclares those members, code holding
 * this type can call either form.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface INotificationActionApiServiceAsyncClient : INotificationActionApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateNotificationActionAsync(CreateNotificationActionCommand command);

    /// <summary>
    /// The batch create returns Response&lt;Unit&gt;, while the single create above it returns a
    /// CreateResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> CreateNotificationActionsAsync(CreateNotificationActionsCommand command);

    [MustUseReturnValue]
    Task<Response<int>> GetIncompleteNotificationsCountAsync(GetIncompleteNotificationsCountRequest request);

    [MustUseReturnValue]
    Task<Response<NotificationActionsSummary>> GetIncompleteNotificationsSummaryAsync(GetIncompleteNotificationsSummaryRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<NotificationAction>>> GetNotificationActionAsync(GetNotificationActionRequest request);

    [MustUseReturnValue]
    Task<Response<NotificationActionPageResult>> GetNotificationActionsPageAsync(GetNotificationActionsPageRequest request);

    /// <summary>
    /// There are two completion commands, one for an entity change and one for several actions, and
    /// both return Response&lt;Unit&gt;.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> MarkNotificationActionCompletedByEntityChangeAsync(MarkNotificationActionCompletedByEntityChangeCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> MarkNotificationActionsCompletedAsync(MarkNotificationActionsCompletedCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateNotificationActionActivationDatesAsync(UpdateNotificationActionActivationDatesCommand command);
}

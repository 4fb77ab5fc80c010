/*
 * Declares the blocking notification action client, with one command or request argument and a
 * Response result for each operation. It covers creating actions singly or in a batch, a count and
 * a summary of incomplete notifications, single and paged reads, completion marking and updates to
 * activation dates.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface INotificationActionApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateNotificationAction(CreateNotificationActionCommand command);

    [MustUseReturnValue]
    Response<Unit> CreateNotificationActions(CreateNotificationActionsCommand command);

    /// <summary>
    /// The count and the summary each take their own request type, so a caller that needs both
    /// makes two calls.
    /// </summary>
    [MustUseReturnValue]
    Response<int> GetIncompleteNotificationsCount(GetIncompleteNotificationsCountRequest request);

    [MustUseReturnValue]
    Response<NotificationActionsSummary> GetIncompleteNotificationsSummary(GetIncompleteNotificationsSummaryRequest request);

    [MustUseReturnValue]
    Response<GetResult<NotificationAction>> GetNotificationAction(GetNotificationActionRequest request);

    /// <summary>
    /// The request and result types carry the paging for this read, not separate method parameters.
    /// </summary>
    [MustUseReturnValue]
    Response<NotificationActionPageResult> GetNotificationActionsPage(GetNotificationActionsPageRequest request);

    [MustUseReturnValue]
    Response<Unit> MarkNotificationActionCompletedByEntityChange(MarkNotificationActionCompletedByEntityChangeCommand command);

    [MustUseReturnValue]
    Response<Unit> MarkNotificationActionsCompleted(MarkNotificationActionsCompletedCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateNotificationActionActivationDates(UpdateNotificationActionActivationDatesCommand command);
}

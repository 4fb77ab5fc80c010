/*
 * Asynchronous mirror of the application-notes client. Each method wraps in a Task the same
 * Response type that its synchronous namesake in the base interface returns, and because this
 * interface extends that base, an implementer must provide both sets. Changes go through Command
 * parameter types: approve, create, update, delete, change read status, mark all as read and
 * register answers to support. Reads go through Request types: single notes, pages, counts, usage,
 * unread notifications and read statuses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IApplicationNotesApiServiceAsyncClient : IApplicationNotesApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<ApproveApplicationNotesResult>> ApproveApplicationNotesAsync(
            ApproveApplicationNotesCommand command);

        [MustUseReturnValue]
        Task<Response<ChangeReleaseNotesReadStatusResult>> ChangeReleaseNotesReadStatusAsync(
            ChangeReleaseNotesReadStatusCommand command);

        /// <summary>
        /// Create returns a CreateResult, while update and mark-all-as-read return
        /// Response&lt;Unit&gt;, so only creation yields a result object.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateApplicationNotesAsync(CreateApplicationNotesCommand command);

        /// <summary>
        /// Deletion reports its outcome as a DeleteResultCode rather than Unit, so the response
        /// carries a code for the outcome.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteApplicationNotesAsync(DeleteApplicationNotesCommand command);

        /// <summary>
        /// Single-record reads come back wrapped in GetResult, here of ApplicationNotes; the
        /// display-model read below uses the same wrapper.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<ApplicationNotes>>> GetApplicationNotesAsync(GetApplicationNotesRequest request);

        [MustUseReturnValue]
        Task<Response<ApplicationNotesAnswerToSupportPageResult>> GetApplicationNotesAnswerToSupportPageAsync(
            GetApplicationNotesAnswerToSupportPageRequest request);

        [MustUseReturnValue]
        Task<Response<ApplicationNotesApproveRecordPageResult>>
            GetApplicationNotesApproveRecordPageAsync(GetApplicationNotesApproveRecordPageRequest request);

        /// <summary>
        /// Counts arrive as a plain int inside the Response, as with
        /// GetUserNewReleaseNotesCountAsync.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<int>> GetApplicationNotesCountAsync(GetApplicationNotesCountRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ApplicationNotesDisplayModel>>> GetApplicationNotesDisplayModelAsync(
            GetApplicationNotesDisplayModelRequest request);

        [MustUseReturnValue]
        Task<Response<GetApplicationNotesPageResult>> GetApplicationNotesPageAsync(
            GetApplicationNotesPageRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<EntityUsage<ApplicationNotesUsageKind>>>> GetApplicationNotesUsageAsync(
            GetApplicationNotesUsageRequest request);

        /// <summary>
        /// Unread notifications come as an IList of display models, whereas per-user read statuses
        /// come as an IReadOnlyList.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<ApplicationNotesDisplayModel>>> GetUnreadUserNotificationsAsync(
            GetUnreadUserNotificationsRequest request);

        [MustUseReturnValue]
        Task<Response<int>> GetUserNewReleaseNotesCountAsync(GetUserNewReleaseNotesCountRequest request);

        [MustUseReturnValue]
        Task<Response<IReadOnlyList<UserReleaseNotesReadStatus>>> GetUserReleaseNotesStatusesAsync(
            GetUserReleaseNotesStatusesRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> MarkAllReleaseNotesAsReadAsync(MarkAllReleaseNotesAsReadCommand command);

        [MustUseReturnValue]
        Task<Response<RegisterApplicationNotesAnswerToSupportResult>> RegisterApplicationNotesAnswerToSupportAsync(
            RegisterApplicationNotesAnswerToSupportCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateApplicationNotesAsync(UpdateApplicationNotesCommand command);
    }
}

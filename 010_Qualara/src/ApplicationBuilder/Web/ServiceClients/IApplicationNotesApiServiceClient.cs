/*
 * Synchronous client contract for application notes and the base that the asynchronous notes
 * client extends, so every member here must also exist in any implementation of that client. Each
 * method takes one Command or Request object and returns a Response of its own result type. The
 * Command methods approve, create, update and delete notes, change read status, mark all as read
 * and register answers to support. The Request methods read notes, pages, counts and usage.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IApplicationNotesApiServiceClient
    {
        [MustUseReturnValue]
        Response<ApproveApplicationNotesResult> ApproveApplicationNotes(ApproveApplicationNotesCommand command);

        [MustUseReturnValue]
        Response<ChangeReleaseNotesReadStatusResult> ChangeReleaseNotesReadStatus(
            ChangeReleaseNotesReadStatusCommand command);

        [MustUseReturnValue]
        Response<CreateResult> CreateApplicationNotes(CreateApplicationNotesCommand command);

        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteApplicationNotes(DeleteApplicationNotesCommand command);

        /// <summary>
        /// GetApplicationNotes and GetApplicationNotesDisplayModel both use the GetResult wrapper
        /// but differ in element type: the notes entity versus a display model.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<ApplicationNotes>> GetApplicationNotes(GetApplicationNotesRequest request);

        [MustUseReturnValue]
        Response<ApplicationNotesAnswerToSupportPageResult> GetApplicationNotesAnswerToSupportPage(
            GetApplicationNotesAnswerToSupportPageRequest request);

        [MustUseReturnValue]
        Response<ApplicationNotesApproveRecordPageResult>
            GetApplicationNotesApproveRecordPage(GetApplicationNotesApproveRecordPageRequest request);

        [MustUseReturnValue]
        Response<int> GetApplicationNotesCount(GetApplicationNotesCountRequest request);
        
        [MustUseReturnValue]
        Response<GetResult<ApplicationNotesDisplayModel>> GetApplicationNotesDisplayModel(
            GetApplicationNotesDisplayModelRequest request);

        [MustUseReturnValue]
        Response<GetApplicationNotesPageResult> GetApplicationNotesPage(GetApplicationNotesPageRequest request);

        /// <summary>
        /// Usage is reported as a GetResult of EntityUsage parameterized by
        /// ApplicationNotesUsageKind.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<EntityUsage<ApplicationNotesUsageKind>>> GetApplicationNotesUsage(
            GetApplicationNotesUsageRequest request);
        
        [MustUseReturnValue]
        Response<IList<ApplicationNotesDisplayModel>> GetUnreadUserNotifications(
            GetUnreadUserNotificationsRequest request);

        [MustUseReturnValue]
        Response<int> GetUserNewReleaseNotesCount(GetUserNewReleaseNotesCountRequest request);

        /// <summary>
        /// Read statuses are returned as an IReadOnlyList of UserReleaseNotesReadStatus, so callers
        /// get no mutating list members through this type.
        /// </summary>
        [MustUseReturnValue]
        Response<IReadOnlyList<UserReleaseNotesReadStatus>> GetUserReleaseNotesStatuses(
            GetUserReleaseNotesStatusesRequest request);

        [MustUseReturnValue]
        Response<Unit> MarkAllReleaseNotesAsRead(MarkAllReleaseNotesAsReadCommand command);

        [MustUseReturnValue]
        Response<RegisterApplicationNotesAnswerToSupportResult> RegisterApplicationNotesAnswerToSupport(
            RegisterApplicationNotesAnswerToSupportCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateApplicationNotes(UpdateApplicationNotesCommand command);
    }
}

/*
 * Sends note attachment operations to a remote service as HTTP POSTs under the route segments
 * "media" and "entityNoteAttachment", offering each as an async and a blocking method. Both forms
 * pass the command or request straight to the shared _httpSender and return its Response wrapper.
 * Blocking calls log any exception as a warning and rethrow it. The async forms add no handling,
 * so their faults surface only to whoever awaits the task.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Media.Web.ServiceClients
{
    internal class EntityNoteAttachmentApiServiceClient : WebClient<IEntityNoteAttachmentApiServiceAsyncClient>, IEntityNoteAttachmentApiServiceAsyncClient, IEntityNoteAttachmentApiServiceClient
    {
        public EntityNoteAttachmentApiServiceClient(WebClientConfiguration config, ILog<EntityNoteAttachmentApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        public override IEntityNoteAttachmentApiServiceAsyncClient Service => this;

        /// <summary>
        /// Creation returns an int in the response, and the command is posted as is, with no checks
        /// in this client.
        /// </summary>
        public Task<Response<int>> CreateEntityNoteAttachmentAsync(CreateEntityNoteAttachmentCommand command)
            => _httpSender.PostAsync<Response<int>>(command, "media", "entityNoteAttachment", "createEntityNoteAttachment");

        public Response<int> CreateEntityNoteAttachment(CreateEntityNoteAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "media", "entityNoteAttachment", "createEntityNoteAttachment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The deletion outcome comes back as a DeleteResultCode inside the response.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteEntityNoteAttachmentAsync(DeleteEntityNoteAttachmentCommand command)
            => _httpSender.PostAsync<Response<DeleteResultCode>>(command, "media", "entityNoteAttachment", "deleteEntityNoteAttachment");

        public Response<DeleteResultCode> DeleteEntityNoteAttachment(DeleteEntityNoteAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "media", "entityNoteAttachment", "deleteEntityNoteAttachment");
            }
            catch (Exception ex)
            {
                // Logging before the rethrow records the failure even if a caller later swallows
                // the exception.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Attachments come back as one EntityNoteAttachmentPagedResult per call.
        /// </summary>
        public Task<Response<EntityNoteAttachmentPagedResult>> GetEntityNoteAttachmentPageAsync(GetEntityNoteAttachmentPageRequest request)
            => _httpSender.PostAsync<Response<EntityNoteAttachmentPagedResult>>(request, "media", "entityNoteAttachment", "getEntityNoteAttachmentPage");

        public Response<EntityNoteAttachmentPagedResult> GetEntityNoteAttachmentPage(GetEntityNoteAttachmentPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<EntityNoteAttachmentPagedResult>>(request, "media", "entityNoteAttachment", "getEntityNoteAttachmentPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}

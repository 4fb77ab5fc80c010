/*
 * Wraps the issue operations of the application-builder API as pairs of task-returning and
 * blocking methods: creating and updating issues, creating, reading and deleting attachments,
 * fetching a single issue or a page of issues, and publishing. Every method passes its request or
 * command object to the inherited HTTP sender along with the route strings "appBuilder" and
 * "issue" and an operation name. Both members of a pair use the same operation name. The base
 * class supplies the sender and the logger, and Service returns this instance, so the async
 * interface and the sync interface are served by one object.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// The base type's generic argument is the async interface, which is the type that Service
    /// exposes; the class implements that interface and the blocking one together, so one instance
    /// can stand in for either.
    /// </summary>
    internal class IssueApiServiceClient : WebClient<IIssueApiServiceAsyncClient>, IIssueApiServiceAsyncClient, IIssueApiServiceClient
    {
        public IssueApiServiceClient(WebClientConfiguration config, ILog<IssueApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this means anything that reaches the API through Service calls the async
        /// methods defined in this class.
        /// </summary>
        public override IIssueApiServiceAsyncClient Service
        {
            get { return this; }
        }

        

        public Task<Response<CreateResult>> CreateIssueAsync(CreateIssueCommand command)
        {
            var result = _httpSender.PostAsync<Response<CreateResult>>(command, "appBuilder", "issue", "createIssue");
            result.ConfigureAwait(false);
            return result;
        }
        

        /// <summary>
        /// The bare throw rethrows the original exception with its stack trace intact, so the
        /// warning only adds a log entry and the caller sees the same failure.
        /// </summary>
        public Response<CreateResult> CreateIssue(CreateIssueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "appBuilder", "issue", "createIssue");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// Creating the attachment and uploading it take a single sender call with one command
        /// object, and the result uses the same CreateResult type as issue creation.
        /// </summary>
        public Task<Response<CreateResult>> CreateIssueAttachmentAndUploadAsync(CreateIssueAttachmentAndUploadCommand command)
        {
            var result = _httpSender.PostAsync<Response<CreateResult>>(command, "appBuilder", "issue", "createIssueAttachmentAndUpload");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<CreateResult> CreateIssueAttachmentAndUpload(CreateIssueAttachmentAndUploadCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "appBuilder", "issue", "createIssueAttachmentAndUpload");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// Commands that produce no data come back as Response&lt;Unit&gt;, so the response wrapper
        /// is the only content the caller receives.
        /// </summary>
        public Task<Response<Unit>> DeleteAttachmentAsync(DeleteAttachmentCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "issue", "deleteAttachment");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<Unit> DeleteAttachment(DeleteAttachmentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "issue", "deleteAttachment");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// Unlike every other operation here, this one goes through GetStreamAsync instead of
        /// PostAsync and takes no type argument; the sender itself produces a response wrapping a
        /// stream together with its metadata.
        /// </summary>
        public Task<Response<IStreamWithMetadata>> GetAttachmentStreamAsync(GetAttachmentStreamRequest request)
        {
            var result = _httpSender.GetStreamAsync(request, "appBuilder", "issue", "getAttachmentStream");
            result.ConfigureAwait(false);
            return result;
        }
        

        /// <summary>
        /// Uses the same stream route as the async variant, and a failure is logged as a warning
        /// and then rethrown unchanged.
        /// </summary>
        public Response<IStreamWithMetadata> GetAttachmentStream(GetAttachmentStreamRequest request)
        {
            try
            {
                return _httpSender.GetStream(request, "appBuilder", "issue", "getAttachmentStream");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// Reads are sent through PostAsync just like the commands, carrying the request object,
        /// and the issue comes back wrapped in GetResult.
        /// </summary>
        public Task<Response<GetResult<Issue>>> GetIssueAsync(GetIssueRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<Issue>>>(request, "appBuilder", "issue", "getIssue");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<GetResult<Issue>> GetIssue(GetIssueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Issue>>>(request, "appBuilder", "issue", "getIssue");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        public Task<Response<GetResult<IssueAttachment>>> GetIssueAttachmentAsync(GetIssueAttachmentRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<IssueAttachment>>>(request, "appBuilder", "issue", "getIssueAttachment");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<GetResult<IssueAttachment>> GetIssueAttachment(GetIssueAttachmentRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<IssueAttachment>>>(request, "appBuilder", "issue", "getIssueAttachment");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// Paging has its own result type, GetIssuePageResult, rather than GetResult, so the page's
        /// contents are shaped by that type.
        /// </summary>
        public Task<Response<GetIssuePageResult>> GetIssuePageAsync(GetIssuePageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetIssuePageResult>>(request, "appBuilder", "issue", "getIssuePage");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<GetIssuePageResult> GetIssuePage(GetIssuePageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetIssuePageResult>>(request, "appBuilder", "issue", "getIssuePage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// Publishing has a dedicated result type instead of sharing CreateResult or Unit with the
        /// other commands.
        /// </summary>
        public Task<Response<PublishToJiraResult>> PublishToJiraAsync(PublishToJiraCommand command)
        {
            var result = _httpSender.PostAsync<Response<PublishToJiraResult>>(command, "appBuilder", "issue", "publishToJira");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<PublishToJiraResult> PublishToJira(PublishToJiraCommand command)
        {
            try
            {
                return _httpSender.Post<Response<PublishToJiraResult>>(command, "appBuilder", "issue", "publishToJira");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

        /// <summary>
        /// Like delete, an update returns no payload beyond the response wrapper.
        /// </summary>
        public Task<Response<Unit>> UpdateIssueAsync(UpdateIssueCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "issue", "updateIssue");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<Unit> UpdateIssue(UpdateIssueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "issue", "updateIssue");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

    }
}

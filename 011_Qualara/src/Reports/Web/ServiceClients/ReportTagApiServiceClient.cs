/*
 * Client for the reportTag operations of the reports service, covering tag create, update and
 * delete, several tag lookups, and tag preference levels and models. Each operation appears twice.
 * The async method returns the _httpSender PostAsync task with no error handling. The blocking
 * method wraps Post in a try/catch that writes the exception to the inherited _log as a warning
 * and rethrows it. Every call sends its request or command with "reports", "reportTag" and the
 * operation name, so the two variants of an operation always target the same endpoint. Most
 * replies are typed as Response<T>. GetTagPreferencesLevelsByTagIds is the one exception: it uses
 * ResponseList, so its callers handle a different wrapper.
 */
using System;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Reports.Web.ServiceClients
{
    /// <summary>
    /// A single class implements both the async and the sync tag client interfaces, matching the
    /// four registrations made in ModuleInit.
    /// </summary>
    internal class ReportTagApiServiceClient
        : WebClient<IReportTagApiServiceAsyncClient>,
        IReportTagApiServiceAsyncClient,
        IReportTagApiServiceClient
    {
        /// <summary>
        /// The config, log and sender pass to WebClient, which exposes _httpSender and _log to
        /// every method here.
        /// </summary>
        public ReportTagApiServiceClient(
            WebClientConfiguration config,
            ILog<ReportTagApiServiceClient> log,
            IHttpSender httpSender
        )
            : base(config, log, httpSender) { }

        /// <summary>
        /// The async interface the base class asks for is this object itself.
        /// </summary>
        public override IReportTagApiServiceAsyncClient Service => this;

        /// <summary>
        /// Tag creation replies with CreateTagResult, not the shared CreateResult used by other
        /// clients, so callers read a tag-specific payload.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<CreateTagResult>
        > CreateReportTagAsync(CreateReportTagCommand command) =>
            _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<CreateTagResult>>(
                command,
                "reports",
                "reportTag",
                "createReportTag"
            );

        /// <summary>
        /// Blocking create. Any exception from the sender is logged with its full detail and then
        /// rethrown.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<CreateTagResult> CreateReportTag(
            CreateReportTagCommand command
        )
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<CreateTagResult>>(
                    command,
                    "reports",
                    "reportTag",
                    "createReportTag"
                );
            }
            catch (Exception exception)
            {
                // Logging before the rethrow records the failure here, even if a caller higher up
                // swallows the exception.
                _log.Warn(exception.ToString());
                // The bare throw preserves the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Delete replies with DeleteTagResultKind, not Unit, so the outcome is a value the caller
        /// must inspect on top of the response status.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<DeleteTagResultKind>
        > DeleteReportTagAsync(DeleteReportTagCommand command) =>
            _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<DeleteTagResultKind>>(
                command,
                "reports",
                "reportTag",
                "deleteReportTag"
            );

        /// <summary>
        /// Blocking delete with the same command and endpoint as DeleteReportTagAsync.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<DeleteTagResultKind> DeleteReportTag(
            DeleteReportTagCommand command
        )
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<DeleteTagResultKind>
                >(command, "reports", "reportTag", "deleteReportTag");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The reply is a whole list of tags inside one Response, with no paging parameters added
        /// by this method.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Tag>>
        > GetAllTagsAsync(GetAllTagsRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Tag>>
            >(request, "reports", "reportTag", "getAllTags");

        /// <summary>
        /// Blocking counterpart of GetAllTagsAsync. The full list comes back in a single blocking
        /// call.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            System.Collections.Generic.IList<Tag>
        > GetAllTags(GetAllTagsRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Tag>>
                >(request, "reports", "reportTag", "getAllTags");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each descriptor is paired with an int key in KeyedResult, so callers can match results
        /// to keys without relying on list order.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                System.Collections.Generic.IList<
                    Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, ReportTagDescriptor>
                >
            >
        > GetReportTagDescriptorsAsync(GetReportTagDescriptorsRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<
                    System.Collections.Generic.IList<
                        Qualara.Core.Contract.Api.Response.Result.KeyedResult<
                            int,
                            ReportTagDescriptor
                        >
                    >
                >
            >(
                request,
                "reports",
                "reportTag",
                "getReportTagDescriptors"
            );

        /// <summary>
        /// Blocking descriptor lookup; it shares the keyed list shape and endpoint with the async
        /// version.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            System.Collections.Generic.IList<
                Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, ReportTagDescriptor>
            >
        > GetReportTagDescriptors(GetReportTagDescriptorsRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        System.Collections.Generic.IList<
                            Qualara.Core.Contract.Api.Response.Result.KeyedResult<
                                int,
                                ReportTagDescriptor
                            >
                        >
                    >
                >(request, "reports", "reportTag", "getReportTagDescriptors");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetTag and GetTagBySystemName both return GetResult&lt;Tag&gt;. They differ only in the
        /// request type and the operation name sent.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                Qualara.Core.Contract.Api.Response.Result.GetResult<Tag>
            >
        > GetTagAsync(GetTagRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<
                    Qualara.Core.Contract.Api.Response.Result.GetResult<Tag>
                >
            >(request, "reports", "reportTag", "getTag");

        /// <summary>
        /// Blocking GetTag. The GetResult layer inside Response carries the lookup outcome for the
        /// requested tag.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            Qualara.Core.Contract.Api.Response.Result.GetResult<Tag>
        > GetTag(GetTagRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.GetResult<Tag>
                    >
                >(request, "reports", "reportTag", "getTag");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Looks a tag up by system name instead of by the request used in GetTag, reaching a
        /// separate endpoint with the same reply shape.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                Qualara.Core.Contract.Api.Response.Result.GetResult<Tag>
            >
        > GetTagBySystemNameAsync(GetTagBySystemNameRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<
                    Qualara.Core.Contract.Api.Response.Result.GetResult<Tag>
                >
            >(request, "reports", "reportTag", "getTagBySystemName");

        /// <summary>
        /// Blocking lookup by system name, with the same warning log and rethrow on failure.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            Qualara.Core.Contract.Api.Response.Result.GetResult<Tag>
        > GetTagBySystemName(GetTagBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.GetResult<Tag>
                    >
                >(request, "reports", "reportTag", "getTagBySystemName");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetTagPreferencesLevel and GetTagPreferencesLevelByTag share the
        /// GetResult&lt;TagReportPreferencesLevel&gt; reply. They differ only in request type and
        /// endpoint name.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                Qualara.Core.Contract.Api.Response.Result.GetResult<TagReportPreferencesLevel>
            >
        > GetTagPreferencesLevelAsync(GetTagPreferencesLevelRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<
                    Qualara.Core.Contract.Api.Response.Result.GetResult<TagReportPreferencesLevel>
                >
            >(request, "reports", "reportTag", "getTagPreferencesLevel");

        /// <summary>
        /// Blocking preferences-level read using GetTagPreferencesLevelRequest.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            Qualara.Core.Contract.Api.Response.Result.GetResult<TagReportPreferencesLevel>
        > GetTagPreferencesLevel(GetTagPreferencesLevelRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.GetResult<TagReportPreferencesLevel>
                    >
                >(request, "reports", "reportTag", "getTagPreferencesLevel");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same reply type as GetTagPreferencesLevelAsync, but driven by
        /// GetTagPreferencesLevelByTagRequest and its own endpoint.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                Qualara.Core.Contract.Api.Response.Result.GetResult<TagReportPreferencesLevel>
            >
        > GetTagPreferencesLevelByTagAsync(GetTagPreferencesLevelByTagRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<
                    Qualara.Core.Contract.Api.Response.Result.GetResult<TagReportPreferencesLevel>
                >
            >(
                request,
                "reports",
                "reportTag",
                "getTagPreferencesLevelByTag"
            );

        /// <summary>
        /// Blocking by-tag preferences-level read; failures are logged and rethrown.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            Qualara.Core.Contract.Api.Response.Result.GetResult<TagReportPreferencesLevel>
        > GetTagPreferencesLevelByTag(GetTagPreferencesLevelByTagRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.GetResult<TagReportPreferencesLevel>
                    >
                >(request, "reports", "reportTag", "getTagPreferencesLevelByTag");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is the only method in the class typed with ResponseList instead of Response. Each
        /// entry pairs an int key with its TagReportPreferencesLevel, so a batch of ids comes back
        /// in one call.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.ResponseList<
                Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, TagReportPreferencesLevel>
            >
        > GetTagPreferencesLevelsByTagIdsAsync(GetTagPreferencesLevelsByTagIdsRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.ResponseList<
                    Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, TagReportPreferencesLevel>
                >
            >(
                request,
                "reports",
                "reportTag",
                "getTagPreferencesLevelsByTagIds"
            );

        /// <summary>
        /// Blocking batch read; callers handle the same ResponseList shape as the async version.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.ResponseList<
            Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, TagReportPreferencesLevel>
        > GetTagPreferencesLevelsByTagIds(GetTagPreferencesLevelsByTagIdsRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.ResponseList<
                        Qualara.Core.Contract.Api.Response.Result.KeyedResult<
                            int,
                            TagReportPreferencesLevel
                        >
                    >
                >(request, "reports", "reportTag", "getTagPreferencesLevelsByTagIds");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a TagPreferencesModel inside GetResult, a different payload from the preferences
        /// level returned by the methods above.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                Qualara.Core.Contract.Api.Response.Result.GetResult<TagPreferencesModel>
            >
        > GetTagPreferencesModelAsync(GetTagPreferencesModelRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<
                    Qualara.Core.Contract.Api.Response.Result.GetResult<TagPreferencesModel>
                >
            >(request, "reports", "reportTag", "getTagPreferencesModel");

        /// <summary>
        /// Blocking model read against the getTagPreferencesModel endpoint.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            Qualara.Core.Contract.Api.Response.Result.GetResult<TagPreferencesModel>
        > GetTagPreferencesModel(GetTagPreferencesModelRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.GetResult<TagPreferencesModel>
                    >
                >(request, "reports", "reportTag", "getTagPreferencesModel");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The reply shape matches GetAllTags, a list of Tag inside Response, but it is reached
        /// through GetTagsFromTagRequest and its own endpoint.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                System.Collections.Generic.IList<Tag>
            >
        > GetTagsFromTagAsync(GetTagsFromTagRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Tag>>
            >(request, "reports", "reportTag", "getTagsFromTag");

        /// <summary>
        /// Blocking GetTagsFromTag; the list comes back whole in one call.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            System.Collections.Generic.IList<Tag>
        > GetTagsFromTag(GetTagsFromTagRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Tag>>
                >(request, "reports", "reportTag", "getTagsFromTag");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The update returns Unit, so success is signalled only through the Response wrapper,
        /// unlike delete, which returns a result kind.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                Qualara.Core.Contract.Api.Response.Result.Unit
            >
        > UpdateTagAsync(UpdateTagCommand command) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>
            >(command, "reports", "reportTag", "updateTag");

        /// <summary>
        /// Blocking update. Like every sync method here, it logs the full exception as a warning
        /// and then rethrows it unchanged.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            Qualara.Core.Contract.Api.Response.Result.Unit
        > UpdateTag(UpdateTagCommand command)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.Unit
                    >
                >(command, "reports", "reportTag", "updateTag");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}

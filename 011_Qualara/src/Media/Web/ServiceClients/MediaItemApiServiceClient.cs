/*
 * Exposes a remote media item service as typed client calls. Each call hands its request or
 * command to the inherited HTTP sender, along with the route segments "media", "mediaItem" and an
 * operation name that is the method name in camel case. Every operation appears twice. The async
 * method returns the sender's task unchanged, and the blocking method calls the sender directly,
 * logs any exception at warning level and rethrows it. Most operations use the sender's typed Post
 * call, and the stream operations use its GetStream call. The class keeps no state beyond what the
 * base class supplies, so calls are independent and need no order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Media.Web.ServiceClients
{
    /// <summary>
    /// The class implements both the async and the blocking interface and names the async one as
    /// the base class's service type, so one instance can be handed out under either interface.
    /// Every member those interfaces require is one of the methods below.
    /// </summary>
    internal class MediaItemApiServiceClient : WebClient<IMediaItemApiServiceAsyncClient>, IMediaItemApiServiceAsyncClient, IMediaItemApiServiceClient
    {
        /// <summary>
        /// The class takes no dependencies of its own. The configuration, typed log and sender all
        /// go to the base constructor, and the _httpSender and _log fields used by every method
        /// below are inherited, not declared here.
        /// </summary>
        public MediaItemApiServiceClient(WebClientConfiguration config, ILog<MediaItemApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IMediaItemApiServiceAsyncClient Service
        {
            // Returning the instance itself means anything that reaches the service through this
            // property calls straight into the async methods of this class, with no separate
            // object in between.
            get { return this; }
        }

        /// <summary>
        /// The sender's task goes back to the caller unawaited, so this method returns as soon as
        /// the sender hands over its task. A fault in that task reaches the caller without being
        /// logged, unlike in CopyMediaItem.
        /// </summary>
        public Task<Response<CopyMediaItemResult>> CopyMediaItemAsync(CopyMediaItemCommand command)
        {
            // The three strings form the route. The first two are the same in every method of this
            // class, and only the third, here copyMediaItem, differs per operation, so it must
            // match the operation name the service expects.
            var response = _httpSender.PostAsync<Response<CopyMediaItemResult>>(command, "media", "mediaItem", "copyMediaItem");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// This is the blocking twin of CopyMediaItemAsync: the thread waits for the sender's Post
        /// to finish and gets back the Response&lt;CopyMediaItemResult&gt; the sender produces.
        /// </summary>
        public Response<CopyMediaItemResult> CopyMediaItem(CopyMediaItemCommand command)
        {
            // The try block exists only to log; it neither changes the result nor swallows the
            // failure.
            try
            {
                return _httpSender.Post<Response<CopyMediaItemResult>>(command, "media", "mediaItem", "copyMediaItem");
            }
            catch (Exception ex)
            {
                // ToString on the exception writes its type, message, stack trace and any inner
                // exceptions, so the warning carries the whole failure and not just the message.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace; writing
                // throw ex here would reset the trace to this method and hide where the sender
                // failed.
                throw;
            }
        }


        /// <summary>
        /// Returns a Response&lt;int&gt;, the same shape used by CreateMediaItemAndUpload,
        /// CreateMediaItemInFolderAndUpload and Upload; the int is passed on untouched.
        /// </summary>
        public Task<Response<int>> CreateMediaItemAsync(CreateMediaItemCommand command)
        {
            // The command object is passed to the sender as it is, with no null check or
            // validation here, so a null or incomplete command is handled only by the sender or
            // the service.
            var response = _httpSender.PostAsync<Response<int>>(command, "media", "mediaItem", "createMediaItem");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// No timeout or cancellation token is passed from this method, so how long the calling
        /// thread may block is decided by the sender and its configuration.
        /// </summary>
        public Response<int> CreateMediaItem(CreateMediaItemCommand command)
        {
            try
            {
                // Post gets the full response type as its type argument, so changing the declared
                // result of this method also changes what the sender is asked to produce.
                return _httpSender.Post<Response<int>>(command, "media", "mediaItem", "createMediaItem");
            }
            catch (Exception ex)
            {
                // Logged at warning level. Because the exception is rethrown, the caller still
                // decides how serious the failure is, and a caller that also logs it will record
                // it twice.
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Like every async method here, this one is not marked async, so no state machine is built
        /// and an exception thrown synchronously by PostAsync escapes from this call itself, not
        /// from inside a returned task.
        /// </summary>
        public Task<Response<int>> CreateMediaItemAndUploadAsync(CreateMediaItemAndUploadCommand command)
        {
            // createMediaItemAndUpload is its own operation name, so this client makes one sender
            // call for it and does not combine separate createMediaItem and upload calls.
            var response = _httpSender.PostAsync<Response<int>>(command, "media", "mediaItem", "createMediaItemAndUpload");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Waits for the single combined call; if it throws, one warning is written for the whole
        /// operation.
        /// </summary>
        public Response<int> CreateMediaItemAndUpload(CreateMediaItemAndUploadCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "media", "mediaItem", "createMediaItemAndUpload");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// This differs from CreateMediaItemAndUploadAsync only in command type and operation name;
        /// the route prefix and the Response&lt;int&gt; result type are the same.
        /// </summary>
        public Task<Response<int>> CreateMediaItemInFolderAndUploadAsync(CreateMediaItemInFolderAndUploadCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "media", "mediaItem", "createMediaItemInFolderAndUpload");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Any Exception type is caught here, including ones the sender raises while building the
        /// request or reading the reply, and each is logged and rethrown the same way.
        /// </summary>
        public Response<int> CreateMediaItemInFolderAndUpload(CreateMediaItemInFolderAndUploadCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "media", "mediaItem", "createMediaItemInFolderAndUpload");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// This is the only create call whose result is Response&lt;IList&lt;int&gt;&gt;: the whole
        /// batch comes back inside one Response, in contrast to DeleteMediaItems, which returns a
        /// ResponseList.
        /// </summary>
        public Task<Response<IList<int>>> CreateMediaItemsAsync(CreateMediaItemsCommand command)
        {
            var response = _httpSender.PostAsync<Response<IList<int>>>(command, "media", "mediaItem", "createMediaItems");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The list is exposed only through IList&lt;int&gt;, so callers should not depend on a
        /// particular list class.
        /// </summary>
        public Response<IList<int>> CreateMediaItems(CreateMediaItemsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<IList<int>>>(command, "media", "mediaItem", "createMediaItems");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// The result type CreatePdfMediaItemFromImageAndUploadResult belongs to this operation
        /// alone; everything else about the call follows the same path as the other create methods.
        /// </summary>
        public Task<Response<CreatePdfMediaItemFromImageAndUploadResult>> CreatePdfMediaItemFromImageAndUploadAsync(CreatePdfMediaItemFromImageAndUploadCommand command)
        {
            var response = _httpSender.PostAsync<Response<CreatePdfMediaItemFromImageAndUploadResult>>(command, "media", "mediaItem", "createPdfMediaItemFromImageAndUpload");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<CreatePdfMediaItemFromImageAndUploadResult> CreatePdfMediaItemFromImageAndUpload(CreatePdfMediaItemFromImageAndUploadCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreatePdfMediaItemFromImageAndUploadResult>>(command, "media", "mediaItem", "createPdfMediaItemFromImageAndUpload");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// With Unit as the payload type, the response carries no value of its own, and only the
        /// Response wrapper comes back to the caller.
        /// </summary>
        public Task<Response<Unit>> DeleteMediaItemAsync(DeleteMediaItemCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "media", "mediaItem", "deleteMediaItem");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Failures are logged here, but any response the sender returns without throwing is passed
        /// back as it is, whatever it contains.
        /// </summary>
        public Response<Unit> DeleteMediaItem(DeleteMediaItemCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "mediaItem", "deleteMediaItem");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// The batch delete answers with ResponseList&lt;MediaItemDeleteResult&gt; and not
        /// Response&lt;Unit&gt;, so the reply carries MediaItemDeleteResult entries where
        /// DeleteMediaItem carries an empty payload.
        /// </summary>
        public Task<ResponseList<MediaItemDeleteResult>> DeleteMediaItemsAsync(DeleteMediaItemsCommand command)
        {
            var response = _httpSender.PostAsync<ResponseList<MediaItemDeleteResult>>(command, "media", "mediaItem", "deleteMediaItems");
            response.ConfigureAwait(false);
            return response;
        }

        public ResponseList<MediaItemDeleteResult> DeleteMediaItems(DeleteMediaItemsCommand command)
        {
            try
            {
                return _httpSender.Post<ResponseList<MediaItemDeleteResult>>(command, "media", "mediaItem", "deleteMediaItems");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// This uses the same Unit payload as the delete and update calls, and the client only
        /// posts the command and returns what the sender returns.
        /// </summary>
        public Task<Response<Unit>> EnqueueCreateMissingMediaItemThumbnailSourcesAsync(EnqueueCreateMissingMediaItemThumbnailSourcesCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "media", "mediaItem", "enqueueCreateMissingMediaItemThumbnailSources");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> EnqueueCreateMissingMediaItemThumbnailSources(EnqueueCreateMissingMediaItemThumbnailSourcesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "mediaItem", "enqueueCreateMissingMediaItemThumbnailSources");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Reads take a request type and writes a command type, but both go through Post; only the
        /// stream operations further down use a different sender call.
        /// </summary>
        public Task<Response<GetResult<string>>> GetExternalAccessUrlAsync(GetExternalAccessUrlRequest request)
        {
            // Response<GetResult<string>> wraps the string one level deeper than the
            // Response<string> of GetMediaItemUrl, so code that switches between the two must
            // unwrap differently.
            var response = _httpSender.PostAsync<Response<GetResult<string>>>(request, "media", "mediaItem", "getExternalAccessUrl");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<string>> GetExternalAccessUrl(GetExternalAccessUrlRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<string>>>(request, "media", "mediaItem", "getExternalAccessUrl");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetMediaItem answers with a bare Response&lt;MediaItem&gt;, while GetMediaItemByName
        /// adds a GetResult layer; both shapes are fixed by the type arguments given to Post.
        /// </summary>
        public Task<Response<MediaItem>> GetMediaItemAsync(GetMediaItemRequest request)
        {
            var response = _httpSender.PostAsync<Response<MediaItem>>(request, "media", "mediaItem", "getMediaItem");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<MediaItem> GetMediaItem(GetMediaItemRequest request)
        {
            try
            {
                return _httpSender.Post<Response<MediaItem>>(request, "media", "mediaItem", "getMediaItem");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        public Task<Response<GetResult<MediaItem>>> GetMediaItemByNameAsync(GetMediaItemByNameRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<MediaItem>>>(request, "media", "mediaItem", "getMediaItemByName");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<MediaItem>> GetMediaItemByName(GetMediaItemByNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<MediaItem>>>(request, "media", "mediaItem", "getMediaItemByName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// One page comes back as a single Response&lt;MediaItemPage&gt;; this client requests one
        /// page per call and does not fetch further pages itself.
        /// </summary>
        public Task<Response<MediaItemPage>> GetMediaItemPageAsync(GetMediaItemPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<MediaItemPage>>(request, "media", "mediaItem", "getMediaItemPage");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<MediaItemPage> GetMediaItemPage(GetMediaItemPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<MediaItemPage>>(request, "media", "mediaItem", "getMediaItemPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        public Task<Response<GetResult<MediaItemReference>>> GetMediaItemReferenceAsync(GetMediaItemReferenceRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<MediaItemReference>>>(request, "media", "mediaItem", "getMediaItemReference");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<MediaItemReference>> GetMediaItemReference(GetMediaItemReferenceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<MediaItemReference>>>(request, "media", "mediaItem", "getMediaItemReference");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Plural lookups like this one return a ResponseList of KeyedResult&lt;int,
        /// MediaItemReference&gt; entries, while the singular GetMediaItemReference returns one
        /// GetResult inside a Response.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, MediaItemReference>>> GetMediaItemReferencesAsync(GetMediaItemReferencesRequest request)
        {
            var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, MediaItemReference>>>(request, "media", "mediaItem", "getMediaItemReferences");
            response.ConfigureAwait(false);
            return response;
        }

        public ResponseList<KeyedResult<int, MediaItemReference>> GetMediaItemReferences(GetMediaItemReferencesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, MediaItemReference>>>(request, "media", "mediaItem", "getMediaItemReferences");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        public Task<ResponseList<KeyedResult<int, MediaItem>>> GetMediaItemsAsync(GetMediaItemsRequest request)
        {
            var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, MediaItem>>>(request, "media", "mediaItem", "getMediaItems");
            response.ConfigureAwait(false);
            return response;
        }

        public ResponseList<KeyedResult<int, MediaItem>> GetMediaItems(GetMediaItemsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, MediaItem>>>(request, "media", "mediaItem", "getMediaItems");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Returns Response&lt;IReadOnlyList&lt;MediaItem&gt;&gt;, not a ResponseList of keyed
        /// entries, so the items matched by name arrive as one read-only list.
        /// </summary>
        public Task<Response<IReadOnlyList<MediaItem>>> GetMediaItemsByMediaItemNameAsync(GetMediaItemsByMediaItemNameRequest request)
        {
            var response = _httpSender.PostAsync<Response<IReadOnlyList<MediaItem>>>(request, "media", "mediaItem", "getMediaItemsByMediaItemName");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IReadOnlyList<MediaItem>> GetMediaItemsByMediaItemName(GetMediaItemsByMediaItemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<MediaItem>>>(request, "media", "mediaItem", "getMediaItemsByMediaItemName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Stream operations call GetStreamAsync, which takes no result type argument and yields
        /// Response&lt;IStreamWithMetadata&gt;, unlike the typed PostAsync used above.
        /// </summary>
        public Task<Response<IStreamWithMetadata>> GetMediaItemStreamAsync(GetMediaItemStreamRequest request)
        {
            var response = _httpSender.GetStreamAsync(request, "media", "mediaItem", "getMediaItemStream");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Nothing in this method disposes the returned stream, so the caller owns it and must
        /// dispose it once it has been read.
        /// </summary>
        public Response<IStreamWithMetadata> GetMediaItemStream(GetMediaItemStreamRequest request)
        {
            try
            {
                return _httpSender.GetStream(request, "media", "mediaItem", "getMediaItemStream");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// This uses the same stream call as GetMediaItemStreamAsync; only the request type and the
        /// getMediaItemStreamByExternalId operation name differ.
        /// </summary>
        public Task<Response<IStreamWithMetadata>> GetMediaItemStreamByExternalIdAsync(GetMediaItemStreamByExternalIdRequest request)
        {
            var response = _httpSender.GetStreamAsync(request, "media", "mediaItem", "getMediaItemStreamByExternalId");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IStreamWithMetadata> GetMediaItemStreamByExternalId(GetMediaItemStreamByExternalIdRequest request)
        {
            try
            {
                return _httpSender.GetStream(request, "media", "mediaItem", "getMediaItemStreamByExternalId");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        public Task<Response<IStreamWithMetadata>> GetMediaItemStreamByMediaItemNameAsync(GetMediaItemStreamByMediaItemNameRequest request)
        {
            var response = _httpSender.GetStreamAsync(request, "media", "mediaItem", "getMediaItemStreamByMediaItemName");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IStreamWithMetadata> GetMediaItemStreamByMediaItemName(GetMediaItemStreamByMediaItemNameRequest request)
        {
            try
            {
                return _httpSender.GetStream(request, "media", "mediaItem", "getMediaItemStreamByMediaItemName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Returns a concrete List inside one Response, whereas GetMediaItemUrls returns a
        /// ResponseList of the same KeyedResult&lt;int, string&gt; entries, so callers cannot treat
        /// the two results alike.
        /// </summary>
        public Task<Response<List<KeyedResult<int, string>>>> GetMediaItemThumbnailUrlsAsync(GetMediaItemThumbnailUrlsRequest request)
        {
            var response = _httpSender.PostAsync<Response<List<KeyedResult<int, string>>>>(request, "media", "mediaItem", "getMediaItemThumbnailUrls");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<List<KeyedResult<int, string>>> GetMediaItemThumbnailUrls(GetMediaItemThumbnailUrlsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int, string>>>>(request, "media", "mediaItem", "getMediaItemThumbnailUrls");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        public Task<Response<string>> GetMediaItemUrlAsync(GetMediaItemUrlRequest request)
        {
            var response = _httpSender.PostAsync<Response<string>>(request, "media", "mediaItem", "getMediaItemUrl");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<string> GetMediaItemUrl(GetMediaItemUrlRequest request)
        {
            try
            {
                return _httpSender.Post<Response<string>>(request, "media", "mediaItem", "getMediaItemUrl");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        public Task<Response<string>> GetMediaItemUrlByNameAsync(GetMediaItemUrlByNameRequest request)
        {
            var response = _httpSender.PostAsync<Response<string>>(request, "media", "mediaItem", "getMediaItemUrlByName");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<string> GetMediaItemUrlByName(GetMediaItemUrlByNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<string>>(request, "media", "mediaItem", "getMediaItemUrlByName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        public Task<ResponseList<KeyedResult<int, string>>> GetMediaItemUrlsAsync(GetMediaItemUrlsRequest request)
        {
            var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, string>>>(request, "media", "mediaItem", "getMediaItemUrls");
            response.ConfigureAwait(false);
            return response;
        }

        public ResponseList<KeyedResult<int, string>> GetMediaItemUrls(GetMediaItemUrlsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, string>>>(request, "media", "mediaItem", "getMediaItemUrls");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Although this reads a summary, it goes through the same Post path and Response&lt;T&gt;
        /// wrapper as the other reads.
        /// </summary>
        public Task<Response<OptimizeMediaItemFileRequisitionsSummary>> GetOptimizeMediaItemFileRequisitionsSummaryAsync(GetOptimizeMediaItemFileRequisitionsSummaryRequest request)
        {
            var response = _httpSender.PostAsync<Response<OptimizeMediaItemFileRequisitionsSummary>>(request, "media", "mediaItem", "getOptimizeMediaItemFileRequisitionsSummary");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<OptimizeMediaItemFileRequisitionsSummary> GetOptimizeMediaItemFileRequisitionsSummary(GetOptimizeMediaItemFileRequisitionsSummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<OptimizeMediaItemFileRequisitionsSummary>>(request, "media", "mediaItem", "getOptimizeMediaItemFileRequisitionsSummary");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// The public stream routes use the same GetStreamAsync call as the other stream
        /// operations; at this level they differ only in request type and operation name.
        /// </summary>
        public Task<Response<IStreamWithMetadata>> GetPublicMediaItemStreamAsync(GetPublicMediaItemStreamRequest request)
        {
            var response = _httpSender.GetStreamAsync(request, "media", "mediaItem", "getPublicMediaItemStream");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IStreamWithMetadata> GetPublicMediaItemStream(GetPublicMediaItemStreamRequest request)
        {
            try
            {
                return _httpSender.GetStream(request, "media", "mediaItem", "getPublicMediaItemStream");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        public Task<Response<IStreamWithMetadata>> GetPublicThumbnailStreamAsync(GetPublicThumbnailStreamRequest request)
        {
            var response = _httpSender.GetStreamAsync(request, "media", "mediaItem", "getPublicThumbnailStream");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IStreamWithMetadata> GetPublicThumbnailStream(GetPublicThumbnailStreamRequest request)
        {
            try
            {
                return _httpSender.GetStream(request, "media", "mediaItem", "getPublicThumbnailStream");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        public Task<Response<IStreamWithMetadata>> GetThumbnailStreamAsync(GetThumbnailStreamRequest request)
        {
            var response = _httpSender.GetStreamAsync(request, "media", "mediaItem", "getThumbnailStream");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// As with the other blocking stream calls, a failure is logged and rethrown, and on
        /// success the stream inside the response belongs to the caller.
        /// </summary>
        public Response<IStreamWithMetadata> GetThumbnailStream(GetThumbnailStreamRequest request)
        {
            try
            {
                return _httpSender.GetStream(request, "media", "mediaItem", "getThumbnailStream");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Update shares the Unit payload with delete and enqueue, so the only value returned is
        /// the Response wrapper itself.
        /// </summary>
        public Task<Response<Unit>> UpdateMediaItemAsync(UpdateMediaItemCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "media", "mediaItem", "updateMediaItem");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UpdateMediaItem(UpdateMediaItemCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "mediaItem", "updateMediaItem");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Upload is the last pair. A new operation follows the same form: an async and a blocking
        /// method, matching interface members, and its own third route segment.
        /// </summary>
        public Task<Response<int>> UploadAsync(UploadCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "media", "mediaItem", "upload");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Upload returns Response&lt;int&gt; like the create calls, and its failures are logged
        /// and rethrown the same way as every other blocking method.
        /// </summary>
        public Response<int> Upload(UploadCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "media", "mediaItem", "upload");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

    }

}

/*
 * Calls the media service's folder operations over HTTP. Each operation has an async method that
 * returns the sender's Task as is, and a sync method that returns only when the sender's Post
 * returns. Both variants post the request or command object along with the strings "media",
 * "mediaFolder" and the operation name. Reads such as GetMediaFolder also go through Post, so the
 * request object carries the query. The sync methods log failures as warnings and rethrow them;
 * the async methods leave failures to whoever awaits the task.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Media.Web.ServiceClients
{
    /// <summary>
    /// One class implements both the async and the sync folder interfaces, so a single instance
    /// serves callers of either; WebClient is closed over the async interface.
    /// </summary>
    internal class MediaFolderApiServiceClient : WebClient<IMediaFolderApiServiceAsyncClient>, IMediaFolderApiServiceAsyncClient, IMediaFolderApiServiceClient
    {
        /// <summary>
        /// Passes all three dependencies straight to WebClient, which supplies the _httpSender and
        /// _log used by every method below; the class keeps no state of its own.
        /// </summary>
        public MediaFolderApiServiceClient(WebClientConfiguration config, ILog<MediaFolderApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {

        }

        /// <summary>
        /// Returns this instance, so the base class's Service view is the same object whose async
        /// methods are defined here.
        /// </summary>
        public override IMediaFolderApiServiceAsyncClient Service => this;

    #region Methods

        /// <summary>
        /// The task is returned unawaited and nothing is logged here, so an exception stored in the
        /// task surfaces when the caller awaits it. The operation string must match the one used by
        /// the sync CreateMediaFolder.
        /// </summary>
        public Task<Response<int>> CreateMediaFolderAsync(CreateMediaFolderCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "media", "mediaFolder", "createMediaFolder");

task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Unlike the Unit-typed commands below, this response carries an int payload from the
        /// service.
        /// </summary>
        public Response<int> CreateMediaFolder(CreateMediaFolderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "media", "mediaFolder", "createMediaFolder");
            }
            catch (Exception ex)
            {
                // ToString puts the exception type, message and stack trace into one warning. The
                // bare throw that follows keeps the original stack trace, so callers see the
                // sender's exception rather than a wrapped one.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete, move and update return Response&lt;Unit&gt;, whose payload carries no data.
        /// </summary>
        public Task<Response<Unit>> DeleteMediaFolderAsync(DeleteMediaFolderCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "media", "mediaFolder", "deleteMediaFolder");

task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> DeleteMediaFolder(DeleteMediaFolderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "mediaFolder", "deleteMediaFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetResult wraps the folder here, so this response shape differs from GetRootMediaFolder,
        /// which returns MediaFolder unwrapped.
        /// </summary>
        public Task<Response<GetResult<MediaFolder>>> GetMediaFolderAsync(GetMediaFolderRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<MediaFolder>>>(request, "media", "mediaFolder", "getMediaFolder");

task.ConfigureAwait(false);

            return task;
        }

        public Response<GetResult<MediaFolder>> GetMediaFolder(GetMediaFolderRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<MediaFolder>>>(request, "media", "mediaFolder", "getMediaFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This method has its own request type and operation name; it shares only the
        /// GetResult&lt;MediaFolder&gt; response shape with GetMediaFolder.
        /// </summary>
        public Task<Response<GetResult<MediaFolder>>> GetMediaFolderInParentAsync(GetMediaFolderInParentRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<MediaFolder>>>(request, "media", "mediaFolder", "getMediaFolderInParent");

task.ConfigureAwait(false);

            return task;
        }

        public Response<GetResult<MediaFolder>> GetMediaFolderInParent(GetMediaFolderInParentRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<MediaFolder>>>(request, "media", "mediaFolder", "getMediaFolderInParent");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The result is a ResponseList of KeyedResult entries keyed by int, not a single Response
        /// like the other reads.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, MediaFolder>>> GetMediaFoldersAsync(GetMediaFoldersRequest request)
        {
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, MediaFolder>>>(request, "media", "mediaFolder", "getMediaFolders");

task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// This is the sync form of the list read, with the same response type, so callers can
        /// switch between the two without changing how they read results.
        /// </summary>
        public ResponseList<KeyedResult<int, MediaFolder>> GetMediaFolders(GetMediaFoldersRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int, MediaFolder>>>(request, "media", "mediaFolder", "getMediaFolders");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The root read takes its own request type and returns the folder directly, without a
        /// GetResult wrapper.
        /// </summary>
        public Task<Response<MediaFolder>> GetRootMediaFolderAsync(GetRootMediaFolderRequest request)
        {
            var task = _httpSender.PostAsync<Response<MediaFolder>>(request, "media", "mediaFolder", "getRootMediaFolder");

task.ConfigureAwait(false);

            return task;
        }

        public Response<MediaFolder> GetRootMediaFolder(GetRootMediaFolderRequest request)
        {
            try
            {
                return _httpSender.Post<Response<MediaFolder>>(request, "media", "mediaFolder", "getRootMediaFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The move command posts under its own operation name; its Unit response matches delete
        /// and update.
        /// </summary>
        public Task<Response<Unit>> MoveToMediaFolderAsync(MoveToMediaFolderCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "media", "mediaFolder", "moveToMediaFolder");

task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> MoveToMediaFolder(MoveToMediaFolderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "mediaFolder", "moveToMediaFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateMediaFolderAsync(UpdateMediaFolderCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "media", "mediaFolder", "updateMediaFolder");

task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Each of the eight sync methods repeats this try, log and rethrow shape, so a change to
        /// error handling must be made in all eight.
        /// </summary>
        public Response<Unit> UpdateMediaFolder(UpdateMediaFolderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "mediaFolder", "updateMediaFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion Methods
    }
}

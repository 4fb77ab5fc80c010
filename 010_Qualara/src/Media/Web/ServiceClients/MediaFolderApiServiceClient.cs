/*
 * Exposes each media folder operation twice, as an async method and a blocking method. Both forms
 * post the request or command object through the inherited HTTP sender to the route segments
 * "media", "mediaFolder" and the operation name, and deserialize the reply into the declared
 * response type. The blocking forms log any exception as a warning and rethrow it. The async forms
 * have no try/catch, so failures reach the caller through the task without being logged here.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Paging;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// The class implements the same interface it passes to WebClient as its type argument, so one
/// instance is both the client and the service it exposes.
/// </summary>
internal class MediaFolderApiServiceClient : WebClient<IMediaFolderApiServiceAsyncClient>, IMediaFolderApiServiceAsyncClient
{
    /// <summary>
    /// Keeps no state of its own; config, log and sender go straight to the base class, which
    /// supplies _httpSender and _log.
    /// </summary>
    public MediaFolderApiServiceClient( WebClientConfiguration config, ILog<MediaFolderApiServiceClient> log, IHttpSender httpSender ) : base( config, log, httpSender ) { }

    /// <summary>
    /// Returning this means callers who reach the service through the base class's Service property
    /// call the methods below.
    /// </summary>
    public override IMediaFolderApiServiceAsyncClient Service => this;

    /// <summary>
    /// ConfigureAwait(false) skips resuming on the caller's synchronization context, so a caller
    /// that blocks on this task from a single-threaded context does not deadlock.
    /// </summary>
    public async Task<Response<int>> CreateMediaFolderAsync( CreateMediaFolderCommand command ) =>
        ( await _httpSender.PostAsync<Response<int>>( command, "media", "mediaFolder", "createMediaFolder" )
            .ConfigureAwait( false ) );

    /// <summary>
    /// Uses the same route and payload as CreateMediaFolderAsync; only the call style and the
    /// logging differ.
    /// </summary>
    public Response<int> CreateMediaFolder( CreateMediaFolderCommand command )
    {
        try
        {
            return _httpSender.Post<Response<int>>( command, "media", "mediaFolder", "createMediaFolder" );
        }
        catch( Exception ex )
        {
            // ex.ToString() writes the exception type, message, stack trace and inner exceptions
            // into the warning.
            _log.Warn( ex.ToString() );
            // A bare throw rethrows the original exception with its stack trace intact, so callers
            // see the sender's failure rather than this frame.
            throw;
        }
    }

    public async Task<Response<Unit>> DeleteMediaFolderAsync( DeleteMediaFolderCommand command ) =>
        ( await _httpSender.PostAsync<Response<Unit>>( command, "media", "mediaFolder", "deleteMediaFolder" )
            .ConfigureAwait( false ) );

    public Response<Unit> DeleteMediaFolder( DeleteMediaFolderCommand command )
    {
        try
        {
            return _httpSender.Post<Response<Unit>>( command, "media", "mediaFolder", "deleteMediaFolder" );
        }
        catch( Exception ex )
        {
            _log.Warn( ex.ToString() );
            throw;
        }
    }

    /// <summary>
    /// The folder comes back wrapped in GetResult inside Response, unlike GetRootMediaFolder, which
    /// returns the folder directly in Response.
    /// </summary>
    public async Task<Response<GetResult<MediaFolder>>> GetMediaFolderAsync( GetMediaFolderRequest request ) =>
        ( await _httpSender.PostAsync<Response<GetResult<MediaFolder>>>( request, "media", "mediaFolder", "getMediaFolder" )
            .ConfigureAwait( false ) );

    public Response<GetResult<MediaFolder>> GetMediaFolder( GetMediaFolderRequest request )
    {
        try
        {
            return _httpSender.Post<Response<GetResult<MediaFolder>>>( request, "media", "mediaFolder", "getMediaFolder" );
        }
        catch( Exception ex )
        {
            _log.Warn( ex.ToString() );
            throw;
        }
    }

    /// <summary>
    /// Same response shape as GetMediaFolder but posted to "getMediaFolderInParent", with its own
    /// request type.
    /// </summary>
    public async Task<Response<GetResult<MediaFolder>>> GetMediaFolderInParentAsync( GetMediaFolderInParentRequest request ) =>
        ( await _httpSender
            .PostAsync<Response<GetResult<MediaFolder>>>( request, "media", "mediaFolder", "getMediaFolderInParent" )
            .ConfigureAwait( false ) );

    public Response<GetResult<MediaFolder>> GetMediaFolderInParent( GetMediaFolderInParentRequest request )
    {
        try
        {
            return _httpSender.Post<Response<GetResult<MediaFolder>>>( request, "media", "mediaFolder",
                "getMediaFolderInParent" );
        }
        catch( Exception ex )
        {
            _log.Warn( ex.ToString() );
            throw;
        }
    }

    /// <summary>
    /// The list form uses ResponseList, and each item pairs an int key with a MediaFolder.
    /// </summary>
    public async Task<ResponseList<KeyedResult<int, MediaFolder>>> GetMediaFoldersAsync( GetMediaFoldersRequest request ) =>
        ( await _httpSender.PostAsync<ResponseList<KeyedResult<int, MediaFolder>>>( request, "media", "mediaFolder",
                "getMediaFolders" )
            .ConfigureAwait( false ) );

    public ResponseList<KeyedResult<int, MediaFolder>> GetMediaFolders( GetMediaFoldersRequest request )
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int, MediaFolder>>>( request, "media", "mediaFolder",
                "getMediaFolders" );
        }
        catch( Exception ex )
        {
            _log.Warn( ex.ToString() );
            throw;
        }
    }

    /// <summary>
    /// The response holds a bare MediaFolder with no GetResult wrapper.
    /// </summary>
    public async Task<Response<MediaFolder>> GetRootMediaFolderAsync( GetRootMediaFolderRequest request ) =>
        ( await _httpSender
            .PostAsync<Response<MediaFolder>>( request, "media", "mediaFolder", "getRootMediaFolder" )
            .ConfigureAwait( false ) );

    public Response<MediaFolder> GetRootMediaFolder( GetRootMediaFolderRequest request )
    {
        try
        {
            return _httpSender.Post<Response<MediaFolder>>( request, "media", "mediaFolder", "getRootMediaFolder" );
        }
        catch( Exception ex )
        {
            _log.Warn( ex.ToString() );
            throw;
        }
    }

    /// <summary>
    /// Like delete and update, this returns Response&lt;Unit&gt;, which carries the outcome but no
    /// data.
    /// </summary>
    public async Task<Response<Unit>> MoveToMediaFolderAsync( MoveToMediaFolderCommand command ) =>
        ( await _httpSender.PostAsync<Response<Unit>>( command, "media", "mediaFolder", "moveToMediaFolder" )
            .ConfigureAwait( false ) );

    public Response<Unit> MoveToMediaFolder( MoveToMediaFolderCommand command )
    {
        try
        {
            return _httpSender.Post<Response<Unit>>( command, "media", "mediaFolder", "moveToMediaFolder" );
        }
        catch( Exception ex )
        {
            _log.Warn( ex.ToString() );
            throw;
        }
    }

    public async Task<Response<Unit>> UpdateMediaFolderAsync( UpdateMediaFolderCommand command ) =>
        ( await _httpSender.PostAsync<Response<Unit>>( command, "media", "mediaFolder", "updateMediaFolder" )
            .ConfigureAwait( false ) );

    public Response<Unit> UpdateMediaFolder( UpdateMediaFolderCommand command )
    {
        try
        {
            return _httpSender.Post<Response<Unit>>( command, "media", "mediaFolder", "updateMediaFolder" );
        }
        catch( Exception ex )
        {
            _log.Warn( ex.ToString() );
            throw;
        }
    }
}

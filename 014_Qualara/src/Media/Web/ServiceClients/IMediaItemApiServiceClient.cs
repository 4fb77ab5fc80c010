/*
 * Declares the synchronous contract a web layer uses to reach media item operations: copying,
 * creating one or many, deleting one or many, looking up by id, name or reference, paging,
 * resolving URLs and thumbnail URLs, and opening content or thumbnail streams. Every method takes
 * a single command or request object and returns its outcome wrapped in Response or ResponseList,
 * and every one is marked MustUseReturnValue. Writes take a command type and reads take a request
 * type. Batch lookups return KeyedResult entries keyed by int id, so each result is matched to its
 * id by key, with a nullable value where an item may be absent.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Media.Web.ServiceClients;

public interface IMediaItemApiServiceClient
{
    [MustUseReturnValue]
    Response<CopyMediaItemResult> CopyMediaItem(CopyMediaItemCommand command);

    [MustUseReturnValue]
    Response<int> CreateMediaItem(CreateMediaItemCommand command);

    /// <summary>
    /// Returns the new ids as a list, where CreateMediaItem returns a single int.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<int>> CreateMediaItems(CreateMediaItemsCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteMediaItem(DeleteMediaItemCommand command);

    /// <summary>
    /// Returns a list of MediaItemDeleteResult values rather than the single Unit of
    /// DeleteMediaItem.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<MediaItemDeleteResult> DeleteMediaItems(DeleteMediaItemsCommand command);

    [MustUseReturnValue]
    Response<Unit> EnqueueCreateMissingMediaItemThumbnailSources(
        EnqueueCreateMissingMediaItemThumbnailSourcesCommand command
    );

    [MustUseReturnValue]
    Response<GetResult<string>> GetExternalAccessUrl(GetExternalAccessUrlRequest request);

    /// <summary>
    /// The item inside the Response is nullable, while GetMediaItemByName wraps its item in a
    /// GetResult instead.
    /// </summary>
    [MustUseReturnValue]
    Response<MediaItem?> GetMediaItem(GetMediaItemRequest request);

    [MustUseReturnValue]
    Response<GetResult<MediaItem>> GetMediaItemByName(GetMediaItemByNameRequest request);

    [MustUseReturnValue]
    Response<MediaItemPage> GetMediaItemPage(GetMediaItemPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<MediaItemReference>> GetMediaItemReference(GetMediaItemReferenceRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, MediaItemReference?>> GetMediaItemReferences(GetMediaItemReferencesRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, MediaItem?>> GetMediaItems(GetMediaItemsRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<MediaItem>> GetMediaItemsByMediaItemName(GetMediaItemsByMediaItemNameRequest request);

    /// <summary>
    /// The stream is nullable inside the Response, so callers must handle a successful response
    /// that carries no stream.
    /// </summary>
    [MustUseReturnValue]
    Response<IStreamWithMetadata?> GetMediaItemStream(GetMediaItemStreamRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata?> GetMediaItemStreamByExternalId(GetMediaItemStreamByExternalIdRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata?> GetMediaItemStreamByMediaItemName(GetMediaItemStreamByMediaItemNameRequest request);

    [MustUseReturnValue]
    Response<List<KeyedResult<int, string>>> GetMediaItemThumbnailUrls(GetMediaItemThumbnailUrlsRequest request);

    [MustUseReturnValue]
    Response<string?> GetMediaItemUrl(GetMediaItemUrlRequest request);

    [MustUseReturnValue]
    Response<string?> GetMediaItemUrlByName(GetMediaItemUrlByNameRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, string?>> GetMediaItemUrls(GetMediaItemUrlsRequest request);

    [MustUseReturnValue]
    Response<OptimizeMediaItemFileRequisitionsSummary> GetOptimizeMediaItemFileRequisitionsSummary(
        GetOptimizeMediaItemFileRequisitionsSummaryRequest request
    );

    [MustUseReturnValue]
    Response<IStreamWithMetadata?> GetPublicMediaItemStream(GetPublicMediaItemStreamRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata?> GetPublicThumbnailStream(GetPublicThumbnailStreamRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata?> GetThumbnailStream(GetThumbnailStreamRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateMediaItem(UpdateMediaItemCommand command);
}

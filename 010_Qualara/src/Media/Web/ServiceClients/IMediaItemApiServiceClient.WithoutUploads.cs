/*
 * Declares the synchronous client contract for media items: creating, copying, updating and
 * deleting them, and reading them back as objects, pages, references, URLs or streams. Every
 * method takes one command or request object and returns its outcome wrapped in Response or
 * ResponseList, so a caller unwraps that wrapper before reaching the value. Single-item and batch
 * forms sit side by side, and the batch forms report results per item.
 */
using System.Collections.Generic;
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
    /// Batch form of CreateMediaItem: all the new ints come back together in one IList inside a
    /// single Response, not one Response per item.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<int>> CreateMediaItems(CreateMediaItemsCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteMediaItem(DeleteMediaItemCommand command);

    /// <summary>
    /// DeleteMediaItem returns only Unit, but the batch form returns one MediaItemDeleteResult per
    /// item, so a mixed outcome shows item by item; MediaItemDeleteKind has Success and Fail.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<MediaItemDeleteResult> DeleteMediaItems(DeleteMediaItemsCommand command);

    [MustUseReturnValue]
    Response<Unit> EnqueueCreateMissingMediaItemThumbnailSources(EnqueueCreateMissingMediaItemThumbnailSourcesCommand command);

    [MustUseReturnValue]
    Response<GetResult<string>> GetExternalAccessUrl(GetExternalAccessUrlRequest request);

    [MustUseReturnValue]
    Response<MediaItem> GetMediaItem(GetMediaItemRequest request);

    /// <summary>
    /// Lookups by name or reference, and GetExternalAccessUrl, wrap the value in GetResult inside
    /// the Response, whereas GetMediaItem returns MediaItem directly, so there is one more layer to
    /// unwrap.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<MediaItem>> GetMediaItemByName(GetMediaItemByNameRequest request);

    [MustUseReturnValue]
    Response<MediaItemPage> GetMediaItemPage(GetMediaItemPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<MediaItemReference>> GetMediaItemReference(GetMediaItemReferenceRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, MediaItemReference>> GetMediaItemReferences(GetMediaItemReferencesRequest request);

    /// <summary>
    /// Each MediaItem comes paired with an int key in a KeyedResult, so results can be matched by
    /// key rather than by list position.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, MediaItem>> GetMediaItems(GetMediaItemsRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<MediaItem>> GetMediaItemsByMediaItemName(GetMediaItemsByMediaItemNameRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetMediaItemStream(GetMediaItemStreamRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetMediaItemStreamByExternalId(GetMediaItemStreamByExternalIdRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetMediaItemStreamByMediaItemName(GetMediaItemStreamByMediaItemNameRequest request);

    /// <summary>
    /// Returns a List inside a Response, while GetMediaItemUrls returns a ResponseList of the same
    /// keyed pairs, so the two are unwrapped differently.
    /// </summary>
    [MustUseReturnValue]
    Response<List<KeyedResult<int, string>>> GetMediaItemThumbnailUrls(GetMediaItemThumbnailUrlsRequest request);

    [MustUseReturnValue]
    Response<string> GetMediaItemUrl(GetMediaItemUrlRequest request);

    [MustUseReturnValue]
    Response<string> GetMediaItemUrlByName(GetMediaItemUrlByNameRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, string>> GetMediaItemUrls(GetMediaItemUrlsRequest request);

    [MustUseReturnValue]
    Response<OptimizeMediaItemFileRequisitionsSummary> GetOptimizeMediaItemFileRequisitionsSummary(GetOptimizeMediaItemFileRequisitionsSummaryRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetPublicMediaItemStream(GetPublicMediaItemStreamRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetPublicThumbnailStream(GetPublicThumbnailStreamRequest request);

    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetThumbnailStream(GetThumbnailStreamRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateMediaItem(UpdateMediaItemCommand command);
}

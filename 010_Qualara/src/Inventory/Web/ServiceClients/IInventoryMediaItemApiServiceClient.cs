/*
 * Fetches an inventory thumbnail as an IStreamWithMetadata wrapped in a Response, taking a
 * GetInventoryThumbnailStreamRequest.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Streams;

	public interface IInventoryMediaItemApiServiceClient
	{
		[MustUseReturnValue]
		Response<IStreamWithMetadata> GetInventoryThumbnailStream(GetInventoryThumbnailStreamRequest request);
	}
}

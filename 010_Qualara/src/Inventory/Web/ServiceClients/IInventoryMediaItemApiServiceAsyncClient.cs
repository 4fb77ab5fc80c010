/*
 * Adds a Task-returning thumbnail fetch to the synchronous media client; the payload is an
 * IStreamWithMetadata from the Core streams contract, not a byte array.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Streams;

	public interface IInventoryMediaItemApiServiceAsyncClient : IInventoryMediaItemApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<IStreamWithMetadata>> GetInventoryThumbnailStreamAsync(GetInventoryThumbnailStreamRequest request);
	}
}

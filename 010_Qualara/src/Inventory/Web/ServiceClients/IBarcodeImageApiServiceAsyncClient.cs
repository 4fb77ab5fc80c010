/*
 * Asynchronous barcode image client that extends the synchronous interface, so an implementation
 * must provide both the blocking and Task-returning form of each call. Both calls return the image
 * as a stream with metadata inside a Response.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IBarcodeImageApiServiceAsyncClient : IBarcodeImageApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<IStreamWithMetadata>> GetBarcodeImageAsync(GetBarcodeImageRequest request);

        /// <summary>
        /// The simple variant takes its own request type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IStreamWithMetadata>> GetBarcodeImageSimpleAsync(GetBarcodeImageSimpleRequest request);
    }
}

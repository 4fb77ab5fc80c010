/*
 * Synchronous barcode image client with two calls, one taking a full request and one a simple
 * request. Each returns a Response wrapping a stream with metadata.
 */
using System.Text.Json;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IBarcodeImageApiServiceClient
    {
        [MustUseReturnValue]
        Response<IStreamWithMetadata> GetBarcodeImage(GetBarcodeImageRequest request);

        [MustUseReturnValue]
        Response<IStreamWithMetadata> GetBarcodeImageSimple(GetBarcodeImageSimpleRequest request);
    }
}

/*
 * Barcode image request combining required barcode info with required image info.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetBarcodeImageRequest : IRequest
{
    public required BarcodeInfo BarcodeInfo { get; set; }
    public required ImageInfo ImageInfo { get; set; }
}

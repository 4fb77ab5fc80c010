/*
 * Simpler barcode image request: a required barcode data string plus required image height and
 * width as integers.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetBarcodeImageSimpleRequest : IRequest
{
    public required string BarcodeData { get; set; }

    public required int ImageHeight { get; set; }
    public required int ImageWidth { get; set; }
}

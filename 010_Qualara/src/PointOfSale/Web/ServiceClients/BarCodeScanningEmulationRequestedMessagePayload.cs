/*
 * Push payload asking for a barcode scan to be emulated, using the required code text it carries.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class BarCodeScanningEmulationRequestedMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public required string BarCode { get; set; }
}

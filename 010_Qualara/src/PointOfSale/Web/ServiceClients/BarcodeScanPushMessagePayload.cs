/*
 * Push payload carrying scan data as a nullable string, with no other members.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class BarcodeScanPushMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public string? ScanData { get; set; }
}

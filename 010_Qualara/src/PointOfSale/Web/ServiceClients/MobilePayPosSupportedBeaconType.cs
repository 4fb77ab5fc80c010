/*
 * Ties one beacon type to a MobilePay point of sale, holding both the point of sale reference and
 * its id.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay ("MobilePayPosSupportedBeaconType Id={Id}")]
public class MobilePayPosSupportedBeaconType
{
    public MobilePayBeaconType BeaconType { get; set; }

    public int Id { get; set; }

    public MobilePayPos PointOfSales { get; set; }

    public int PointOfSalesId { get; set; }
}

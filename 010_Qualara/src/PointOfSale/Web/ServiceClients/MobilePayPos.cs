/*
 * Describes a MobilePay point of sale with its store and store id, identifiers, beacon id,
 * callback alias, a payment-before-check-in flag and the beacon types it supports.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay ("MobilePayPos Id={Id}")]
public class MobilePayPos
{
    public string BeaconId { get; set; }

    public string CallbackAlias { get; set; }

    public int Id { get; set; }

    public string MerchantPosId { get; set; }

    public string Name { get; set; }

    public Guid PosId { get; set; }

    public bool RequirePaymentBeforeCheckIn { get; set; }

    public MobilePayStore Store { get; set; }

    public int StoreId { get; set; }

    public List<MobilePayPosSupportedBeaconType> SupportedBeaconTypes { get; set; }

    public MobilePayPos()
    {
        // Starts empty, so the supported types list is not null after construction unless it is
        // reassigned.
        SupportedBeaconTypes = new List<MobilePayPosSupportedBeaconType>();
    }
}

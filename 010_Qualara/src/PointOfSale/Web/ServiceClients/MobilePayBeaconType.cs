namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// The ways a MobilePay point of sale can be identified by the customer's phone.
/// </summary>
public enum MobilePayBeaconType
{
    QR = 1,
    NFC = 2,
    BluetoothLowEnergy = 3,
    USB = 4,
}

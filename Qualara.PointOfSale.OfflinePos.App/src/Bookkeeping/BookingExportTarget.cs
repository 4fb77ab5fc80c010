namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>A foreign bookkeeping system that booked entries are exported to.</summary>
public enum BookingExportTarget
{
    Economic,
    InventioIt,
    BusinessCentral,
}

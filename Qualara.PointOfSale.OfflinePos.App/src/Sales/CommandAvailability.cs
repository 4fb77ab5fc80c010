namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>When a sale-screen command or payment can be used on this device.</summary>
public enum CommandAvailability
{
    Available,
    /// <summary>Needs the connection, and it is there.</summary>
    WhenOnline,
    /// <summary>Needs the connection, and it is gone.</summary>
    WhenOffline,
    OnlineOnly,
    NotYet,
    NeedsCustomer,
}

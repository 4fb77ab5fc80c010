namespace Qualara.PointOfSale.OfflinePos.App.SelfService;

/// <summary>Where guests identify themselves: not at all, on the customer display, or on their own phone.</summary>
public enum SelfServiceMode
{
    Off,
    Display,
    Phone,
}

namespace Qualara.PointOfSale.OfflinePos.App.Support;

/// <summary>Where a remote-support share is: none, waiting for a supporter, asking the user to allow, or sharing the screen.</summary>
public enum SupportShareState
{
    Off,
    Waiting,
    Asking,
    Sharing,
}

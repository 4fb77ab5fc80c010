namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Opens one of Sapera's own web pages (e.g. an approval) in a window of the host, signed in with the token.</summary>
public interface IWebPages
{
    bool IsAvailable { get; }

    Task OpenAsync(string title, Uri address, string authorizationToken);
}

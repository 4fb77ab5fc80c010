namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Para los backofices que todavia no son web page (devuelve not-available).</summary>
public sealed class NoWebPages : IWebPages
{
    /// <summary>
    /// Always false, so callers can hide entry points that would open a page.
    /// </summary>
    public bool IsAvailable => false;

    /// <summary>
    /// Does nothing, since nothing can be shown.
    /// </summary>
    public Task OpenAsync(string title, Uri address, string authorizationToken) => Task.CompletedTask;
}

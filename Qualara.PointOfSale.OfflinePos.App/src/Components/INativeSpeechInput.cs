namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The host's own speech recognition, used by the speech button instead of the browser's.</summary>
public interface INativeSpeechInput : IAsyncDisposable
{
    bool IsSupported { get; }

    /// <summary>Starts listening; returns null when it started, otherwise the text to show.</summary>
    Task<string?> StartAsync(string language, Action<string> onText, Action onEnd);

    Task StopAsync();
}

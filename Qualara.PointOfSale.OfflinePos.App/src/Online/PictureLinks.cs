using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>The image bytes already on this device, as URLs — kept apart from the wait for the network.</summary>
public sealed class PictureLinks : IAsyncDisposable
{
    private readonly IJSRuntime _js;
    private readonly ProductImages _images;
    private readonly Action _changed;
    private readonly Dictionary<int, string> _links = new();
    private readonly HashSet<int> _making = new();
    private IJSObjectReference? _module;

    public PictureLinks(IJSRuntime js, ProductImages images, Action changed)
    {
        _js = js;
        _images = images;
        _changed = changed;
    }

    /// <summary>The URL for this image, when one is already made; otherwise starts making one from the bytes this device holds.</summary>
    public string? Link(int? imageId)
    {
        if (imageId is not { } id) return null;
        if (_links.TryGetValue(id, out var url)) return url;
        // Starts at most one conversion per image: the set guards against a second call while the
        // first is still awaiting JavaScript. An image this device doesn't hold gets no URL and
        // stays null.
        if (_images.Bytes(id) is { } bytes && _making.Add(id)) _ = MakeAsync(id, bytes);
        return null;
    }

    private async Task MakeAsync(int id, byte[] bytes)
    {
        try
        {
            // The module is imported once, on first use, and shared by every later conversion.
            _module ??= await _js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/pictures.js");
            _links[id] = await _module.InvokeAsync<string>("link", id, bytes, ProductImages.MediaType(bytes));
            // Tells the owner a URL is now ready, so a caller that got null can ask again and
            // receive it.
            _changed();
        }
        catch (Exception ex) when (ex is JSException or JSDisconnectedException or TaskCanceledException or InvalidOperationException)
        {
        }
        finally
        {
            // Cleared even when the call fails, so a later Link call may try the same image again.
            _making.Remove(id);
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Nothing was imported, so there is no JavaScript module to release.
        if (_module is null) return;
        try { await _module.DisposeAsync(); }
        catch (JSDisconnectedException) { }
    }
}

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Fetches and locally caches media-item icons (SVG) by id and hands back the bytes as an
/// inline data: URL, so the UI can DISPLAY each timer/order action's symbol. Media-delivery is on the
/// online side (the IMediaItemApiServiceAsyncClient proxy), so fetching is online-only;
/// from the cache the icon also shows offline. Stored under area <c>taskicon</c> keyed by
/// the media-item id; an icon is fetched only when absent.
/// </summary>
public sealed class TaskIcons(RegisterAccess access)
{
    // id -> data: URI for the current session.
    private readonly System.Collections.Concurrent.ConcurrentDictionary<int, string?> _known =
        new();

    /// <summary>
    /// A null result means no icon is known yet, either never fetched or still being fetched by
    /// another caller.
    /// </summary>
    public string? Known(int mediaItemId)
    {
        if (_known.TryGetValue(mediaItemId, out var hit)) return hit;
        var cached = access.Cache.Get("taskicon",
            mediaItemId.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // Promotes a cache hit into the session map so later lookups skip the cache.
        return cached is null ? null : _known[mediaItemId] = cached.Payload;
    }

    /// <summary>
    /// For each id without a known icon, fetch the raw file and store it as a data: URL.
    /// Returns whether anything new arrived.
    /// </summary>
    public async Task<bool> FetchAsync(IEnumerable<int> mediaItemIds)
    {
        var any = false;
        foreach (var id in mediaItemIds)
        {
            // A null entry already in the map marks a fetch in progress, so this id is skipped
            // rather than fetched twice.
            if (Known(id) is not null || _known.ContainsKey(id)) continue;
            _known[id] = null;   // placeholder so a concurrent caller does not double-fetch
            try
            {
                var dataUrl = await access.Session.CallAsync<string>(async clients =>
                {
                    var result = await clients.Resolve<Qualara.Media.Web.ServiceClients.IMediaItemApiServiceAsyncClient>()
                        .GetMediaItemStreamAsync(new Qualara.Media.Web.ServiceClients.GetMediaItemStreamRequest { Id = id });
                    using var file = result.UnwrapValue();
                    using var ms = new MemoryStream();
                    await file.Stream.CopyToAsync(ms);
                    // Falls back to SVG when the media service reports no type, since icons are
                    // stored as SVG.
                    var type = string.IsNullOrWhiteSpace(file.MediaType) ? "image/svg+xml" : file.MediaType;
                    return $"data:{type};base64,{Convert.ToBase64String(ms.ToArray())}";
                }, "FetchAsync");
                _known[id] = dataUrl;
                // Persisting to the cache is what lets the icon show offline in later sessions.
                access.Cache.Put("taskicon", id.ToString(System.Globalization.CultureInfo.InvariantCulture), dataUrl);
                any = true;
            }
            catch (Qualara.PointOfSale.OfflinePos.JalbeZa.MisaviaCallException)
            {
                // Icon is decoration: a missing/unreadable file never blocks an action. The
                // placeholder goes, so a later fetch (back online) tries the icon again.
                _known.TryRemove(id, out _);
            }
        }
        // False when every id was already known, in flight, or failed.
        return any;
    }
}

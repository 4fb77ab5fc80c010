namespace Qualara.PointOfSale.OfflinePos.App.Online;

using System.Collections.Concurrent;
using Qualara.Media.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Microsoft.Extensions.Logging;

/// <summary>Serves the product pictures for tiles bound to the media server. The first tile
/// to ask for a picture starts its download on a background task and gets the fallback back
/// for now; the image arrives on a synchronization event and the tiles re-render. A picture
/// is a small thumbnail, kept in memory and in the data folder, so the tile never waits on
/// the network from its view builder.</summary>
public sealed class ProductImages
{
    private readonly RegisterAccess access;
    private readonly ILogger<ProductImages> logger;
    private readonly TimeProvider time;

    /// <summary>Pictures larger than this are not downloaded, a tile is a small image.</summary>
    public const int MaxBytes = 150_000;

    private readonly string _folder;
    /// <summary>
    /// Each id is in at most one of these at a time in normal flow: loaded bytes, a failure time
    /// that blocks retries, or a pending download.
    /// </summary>
    private readonly ConcurrentDictionary<int, byte[]> _loaded = new();
    private readonly ConcurrentDictionary<int, DateTime> _failed = new();
    private readonly ConcurrentDictionary<int, byte> _queued = new();
    /// <summary>
    /// Downloads run one at a time; further queued ids wait here on their background tasks.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);

    public ProductImages(RegisterAccess access, PosDeviceOptions options, ILogger<ProductImages> logger, TimeProvider time)
    {
        this.access = access;
        this.logger = logger;
        this.time = time;
        _folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(options.OutboxPath))!, "images");
    }

    /// <summary>A picture arrived, the page re-renders.</summary>
    public event Action? Arrived;

    /// <summary>The picture of the media item, or null while it is being downloaded or the
    /// product has none. Returns at once, fetching in the background.</summary>
    public byte[]? Bytes(int? imageId)
    {
        if (imageId is not { } id)
        {
            return null;
        }
        // Memory is checked first, then the disk copy, and only then the network, so a picture is
        // downloaded once per data folder.
        if (_loaded.TryGetValue(id, out var loaded))
        {
            return loaded;
        }
        var file = FileOf(id);
        if (File.Exists(file))
        {
            byte[] bytes;
            try
            {
                bytes = File.ReadAllBytes(file);
            }
            catch (IOException)
            {
                // A file that cannot be read now, for example while being moved, is retried on the
                // next call rather than marked failed.
                return null;
            }
            // An empty or oversized file on disk is dropped and counted as a failure, so it is not
            // downloaded again for ten minutes.
            if (bytes.Length > 0 && bytes.Length <= MaxBytes)
            {
                return _loaded[id] = bytes;
            }
            File.Delete(file);
            _failed[id] = time.GetUtcNow().UtcDateTime;
            return null;
        }

        Queue(id);
        return null;
    }

    /// <summary>JPEG or PNG, by the signature. A JPEG is served to everything.</summary>
    public static string MediaType(byte[] bytes) => bytes.Length > 3 && bytes[0] == 0x89 && bytes[1] == 0x50
        ? "image/png" : "image/jpeg";

    private void Queue(int id)
    {
        // The id is skipped when logged out, within ten minutes of a failure, or already queued;
        // TryAdd makes two concurrent callers start only one download.
        if (!access.IsLoggedIn
            || _failed.TryGetValue(id, out var failedAt) && time.GetUtcNow().UtcDateTime - failedAt < TimeSpan.FromMinutes(10)
            || !_queued.TryAdd(id, 0))
        {
            return;
        }
        _ = Task.Run(async () =>
        {
            await _gate.WaitAsync();
            try
            {
                var bytes = await access.Session.CallAsync(async clients =>
                {
                    var media = clients.Resolve<IMediaItemApiServiceAsyncClient>();
                    using var buffer = new MemoryStream();
                    try
                    {
                        // A small image the server resizes, the whole picture when the server refuses it.
                        using var thumbnail = (await media.GetThumbnailStreamAsync(new GetThumbnailStreamRequest
                        {
                            Id = id, Size = ThumbnailSize.Size200x200
                        })).UnwrapValue();
                        await thumbnail.Stream.CopyToAsync(buffer);
                    }
                    catch (Exception exception) when (MisaviaRefusedException.IsMisaviaError(exception))
                    {
                        using var whole = (await media.GetMediaItemStreamAsync(new GetMediaItemStreamRequest { Id = id })).UnwrapValue();
                        // The fallback may follow a partly copied thumbnail, so the buffer is
                        // cleared before the whole picture is written.
                        buffer.SetLength(0);
                        await whole.Stream.CopyToAsync(buffer);
                    }
                    return buffer.ToArray();
                }, nameof(ProductImages.Queue));

                if (bytes.Length == 0) throw new InvalidDataException("No picture");
                if (bytes.Length > MaxBytes)
                    throw new InvalidDataException($"Picture of {bytes.Length / 1024} KB is too large for a tile");

                Directory.CreateDirectory(_folder);
                var file = FileOf(id);
                // Writing to a ".part" file and moving it over the target means Bytes never reads
                // a half-written picture.
                var written = file + ".part";
                await File.WriteAllBytesAsync(written, bytes);
                File.Move(written, file, overwrite: true);
                _loaded[id] = bytes;
                // The event is raised on the background task, not on the screen's thread.
                Arrived?.Invoke();
            }
            catch (Exception exception) when (exception is MisaviaCallException or InvalidDataException or IOException)
            {
                _failed[id] = time.GetUtcNow().UtcDateTime;
                logger.LogInformation("Picture {Id} not fetched: {Reason}", id, exception.Message.Split('\n')[0]);
            }
            finally
            {
                // Removing the id in finally lets a later call queue it again after either
                // outcome, while the failure time still holds it back ten minutes.
                _queued.TryRemove(id, out _);
                _gate.Release();
            }
        });
    }

    private string FileOf(int id) => Path.Combine(_folder, id + ".img");
}

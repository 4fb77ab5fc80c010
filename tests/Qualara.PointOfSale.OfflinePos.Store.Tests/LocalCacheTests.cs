/*
 * Checks that the device cache keeps payloads, key lists and settings across instances on one
 * SQLite file. A fixed clock lets the stored fetch time be compared exactly.
 */
namespace Qualara.PointOfSale.OfflinePos.Store.Tests;

public sealed class LocalCacheTests : IDisposable
{
    private readonly TestFiles _files = new();

    [Fact]
    public void Payloads_lists_and_settings_are_kept_on_the_device()
    {
        var at = new DateTimeOffset(2026, 3, 4, 5, 6, 7, TimeSpan.Zero);
        var cache = new LocalCache(_files.PathOf("cache.db"), new FixedTime(at), new UiStall(TimeProvider.System));
        cache.Put("task", "7", "{\"v\":1}");
        // Putting the same type and key again replaces the payload, so the reread sees the second
        // value.
        cache.Put("task", "7", "{\"v\":2}");
        cache.PutList("tasks.mine", ["7", "9"]);
        cache.SetSetting("language", "en");

        var reopened = new LocalCache(_files.PathOf("cache.db"), TimeProvider.System, new UiStall(TimeProvider.System));
        var payload = reopened.Get("task", "7")!;
        Assert.Equal(("{\"v\":2}", at), (payload.Payload, payload.FetchedAt.ToUniversalTime()));
        Assert.Null(reopened.Get("tasktype", "7"));
        Assert.Equal(["7", "9"], reopened.GetList("tasks.mine")!.Keys);
        Assert.Null(reopened.GetList("tasks.other"));
        Assert.Equal("en", reopened.GetSetting("language"));

        // Setting null removes the setting, and the first instance sees that too because both read
        // the same file.
        reopened.SetSetting("language", null);
        Assert.Null(cache.GetSetting("language"));
    }

    public void Dispose() => _files.Dispose();
}

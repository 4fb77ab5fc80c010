/*
 * Wires the mobile app's long-lived singletons into dependency injection from one MobileOptions
 * value. It creates the data folder first so that both database files can be opened there. The
 * local cache backs the language, price display, field style, session and order-editing services.
 * The change journal gets its current user through a callback that reads the session's login.
 */
using Qualara.PointOfSale.OfflinePos.Mobile.Components;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Mobile.Counting;
using Qualara.PointOfSale.OfflinePos.Mobile.Orders;
using Qualara.PointOfSale.OfflinePos.Mobile.Receiving;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Qualara.PointOfSale.OfflinePos.Mobile;

public static class MobileDeviceServiceExtensions
{
    /// <summary>
    /// Registers the mobile device's long-lived services: the local-cache SQLite file, the change journal,
    /// the Sapera session (restored from the cache storage), the journal runner, and the feature slices.
    /// </summary>
    public static IServiceCollection AddMobileDevice(this IServiceCollection services, MobileOptions options)
    {
        // Runs at registration time, before any service is resolved. It does nothing if the folder
        // already exists.
        Directory.CreateDirectory(options.DataFolder);

        services.AddSingleton(options);
        // These TryAdd calls keep any TimeProvider, UiStall or UiErrors registered before this
        // method runs. They add the defaults only when nothing is registered yet.
        services.TryAddSingleton(TimeProvider.System);
        services.TryAddSingleton<UiStall>();
        services.TryAddSingleton<UiErrors>();
        services.AddSingleton(sp => new LocalCache(Path.Combine(options.DataFolder, "mobile-cache.db"), sp.GetRequiredService<TimeProvider>(), sp.GetRequiredService<UiStall>()));
        // The user callback resolves SaperaSession only when the journal invokes it, not while the
        // journal is being built. With no login it yields null.
        services.AddSingleton(sp =>
            new ChangeJournal(Path.Combine(options.DataFolder, "mobile-journal.db"), sp.GetRequiredService<TimeProvider>(), sp.GetRequiredService<UiStall>(),
                () => sp.GetRequiredService<SaperaSession>().Login is { } login ? new JournalUser(login.UserId, login.UserName) : null));

        // Texts reads and writes the "language" cache setting. The value registered here is
        // whatever Use() returns on the new instance.
        services.AddSingleton(sp => new Texts(() => sp.GetRequiredService<LocalCache>().GetSetting("language"), value => sp.GetRequiredService<LocalCache>().SetSetting("language", value)).Use());
        services.AddSingleton(sp => new PriceDisplay(sp.GetRequiredService<LocalCache>()));
        services.AddSingleton(sp => new FieldStyle(sp.GetRequiredService<LocalCache>()));
        services.AddSingleton(sp => new SaperaSession(new CacheSessionStorage(sp.GetRequiredService<LocalCache>()), sp.GetRequiredService<TimeProvider>(), sp.GetRequiredService<UiStall>()));
        services.AddSingleton<JournalRunner>();

        services.AddSingleton(sp => new OrderEditing(sp.GetRequiredService<SaperaSession>(), new LocalOrderCache(sp.GetRequiredService<LocalCache>())));

        return services.AddMobileFeatures();
    }
}

using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.Extensions.Logging;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Registers this installation with the back end through AppRegistration/RegisterApp (misavia-356),
/// at most once a day and only while a register is logged in.
/// </summary>
public sealed class InstallationRegistration
{
    /// <summary>The purchase id sent for an installation whose subscription was not bought in the
    /// store.</summary>
    private const string NotBoughtInStore = "00000000-0000-0000-0000-000000000000";

    /// <summary>The subscription this installation is registered against — the POS's own.</summary>
    public const string SubscriptionId = "saperago.register";

    private const string RegisteredOnKey = "installation_registered_on";

    private readonly RegisterAccess access;
    private readonly Outbox outbox;
    private readonly DeviceIdentity identity;
    private readonly PosDeviceOptions options;
    private readonly TimeProvider time;
    private readonly ILogger<InstallationRegistration> logger;
    private int _running;

    public InstallationRegistration(RegisterAccess access, Outbox outbox, DeviceIdentity identity,
        PosDeviceOptions options, TimeProvider time, ILogger<InstallationRegistration> logger)
    {
        this.access = access;
        this.outbox = outbox;
        this.identity = identity;
        this.options = options;
        this.time = time;
        this.logger = logger;
    }

    /// <summary>Tells the installation who it is, unless it has been said already today. Never throws:
    /// the reply is not required for anything on this screen and the next period offers again.</summary>
    public async Task RegisterIfDueAsync()
    {
        if (options.Installation is not { } platform || !access.IsLoggedIn)
        {
            return;
        }

        // A local calendar date in invariant format, so the stored value compares equal all day
        // regardless of the device culture.
        string today = time.GetLocalNow().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        // The date check comes first so a day already registered never takes the flag; the
        // exchange then lets only one caller in, and a second one returns at once instead of
        // waiting.
        if (outbox.GetSetting(RegisteredOnKey) == today || Interlocked.Exchange(ref _running, 1) == 1)
        {
            return;
        }

        try
        {
            await access.Session.CallAsync(async clients =>
            {
                var registrations = clients.Resolve<IAppRegistrationApiServiceAsyncClient>();

                var command = new RegisterAppCommand
                {
                    AppKind = AppKind.MisaviaOffline.ToOptional(),
                    SubscriptionPurchaseId = NotBoughtInStore,
                    // Hex, without dashes.
                    AppInstallationId = identity.DeviceId.ToString("N"),
                    DeviceKind = platform switch
                    {
                        InstallationPlatform.Android => DeviceKind.Android.ToOptional(),
                        InstallationPlatform.iOS => DeviceKind.iOS.ToOptional(),
                        _ => null,
                    },
                    SubscriptionId = SubscriptionId.ToOptional(),
                };

                return (await registrations.RegisterAppAsync(command)).UnwrapValue();
            }, nameof(RegisterIfDueAsync));

            // Stored only after the call succeeds, so a failed attempt is retried on the next call
            // the same day.
            outbox.SetSetting(RegisteredOnKey, today);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            logger.LogWarning(ex, "The installation could not be registered in Misavia");
        }
        finally
        {
            // Cleared in finally so a failure or exception never leaves registration blocked for
            // the life of the process.
            _running = 0;
        }
    }
}

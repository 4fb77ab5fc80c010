using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Support;

/// <summary>
/// Turns a till's runtime state into a JSON document a support colleague can read.
/// Who is logged in, the store it belongs to, the last sync and any error from it,
/// and the version that is installed and whether a newer one is waiting.
/// </summary>
public sealed class SupportDiagnostics(
    SyncService sync,
    Outbox outbox,
    PosDeviceOptions options,
    RegisterAccess access,
    AppVersion version,
    AppUpdates updates,
    TimeProvider time)
{
    public string Json()
    {
        // Times are always formatted in Danish, whatever the till's own culture is.
        var danish = CultureInfo.GetCultureInfo("da-DK");
        var page = new[]
        {
            new KeyValuePair<string, string>(Texts.L("Version"), version.Version + " (" + version.ShortCommit + ")"),
            new KeyValuePair<string, string>(Texts.L("Opdatering klar"), updates.Ready),
            new KeyValuePair<string, string>(Texts.L("Enhed"), options.DeviceName),
            new KeyValuePair<string, string>(Texts.L("System"), RuntimeInformation.OSDescription + " · " + RuntimeInformation.RuntimeIdentifier),
            new KeyValuePair<string, string>(Texts.L("Butik"), options.StoreName + " (OU " + options.OrganizationalUnitId + ")"),
            new KeyValuePair<string, string>(Texts.L("Sync-server"), options.SyncServer),
            new KeyValuePair<string, string>(Texts.L("Bruger"), access.UserName),
            new KeyValuePair<string, string>(Texts.L("Online"), sync.IsOnline ? Texts.L("Ja") : Texts.L("Nej")),
            new KeyValuePair<string, string>(Texts.L("Sidst synkroniseret"), At(sync.LastSync)),
            new KeyValuePair<string, string>(Texts.L("Sidste resultat"), sync.LastResult),
            new KeyValuePair<string, string>(Texts.L("Sidste fejl"), sync.LastError),
            new KeyValuePair<string, string>(Texts.L("Venter på at blive sendt"), outbox.CountUnsent().ToString(CultureInfo.InvariantCulture)),
            new KeyValuePair<string, string>(Texts.L("Tid på enheden"), At(time.GetLocalNow())),
        };
        // A KeyValuePair array serializes as a list of {"Key","Value"} objects, which keeps the
        // order of the rows.
        return JsonSerializer.Serialize(page);

        // A missing time becomes JSON null instead of an empty string. For example, 14:05 on 3
        // March shows as "03-03-2025 14:05".
        string At(DateTimeOffset? at) => at is null ? null! : at.Value.ToLocalTime().ToString("g", danish);
    }
}

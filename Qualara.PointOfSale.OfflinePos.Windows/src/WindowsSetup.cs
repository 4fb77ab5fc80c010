using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.Shared;

namespace Qualara.PointOfSale.OfflinePos.Windows;

sealed record WindowsSetupChoice(string SyncServer, string AccessKey, int OrganizationalUnitId,
    string StoreName, string DataFolder);

static class WindowsSetup
{
    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { WriteIndented = true };

    public static string Root => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Misavia", "OfflinePos");

    // The store's own folder, so several registers do not share one database.
    public static string RegisterFolder(string name) => Path.Combine(Root, "registers", name);

    static string SetupFile => Path.Combine(Root, "setup.json");

    // Where the last setup stands once the sign-out has moved it aside: used to
    // carry the device's address and key into the first-time form again.
    static string LoggedOutFile => Path.Combine(Root, "logged-out.json");

    public static WindowsSetupChoice? Load() => Read(SetupFile);

    public static WindowsSetupChoice? LoadLoggedOut() => Read(LoggedOutFile);

    static WindowsSetupChoice? Read(string file)
    {
        try
        {
            // A missing file yields null, the same as an unreadable one; other I/O errors still
            // propagate.
            return File.Exists(file) ? JsonSerializer.Deserialize<WindowsSetupChoice>(File.ReadAllText(file), Json) : null;
        }
        catch (JsonException)
        {
            // An unreadable stored setup means signing in again.
            return null;
        }
    }

    public static void Save(DeviceSetupResult result)
    {
        Directory.CreateDirectory(Root);
        // Assumes the setup result carries a store ID; a null one throws here before anything is
        // written.
        var choice = new WindowsSetupChoice(result.SyncServer.ToString(), result.AccessKey, result.StoreOrganizationalUnitId!.Value,
            result.StoreName ?? "Butik", RegisterFolder(result.DataFolder));
        File.WriteAllText(SetupFile, JsonSerializer.Serialize(choice, Json));
    }

    public static void SetUpAgain()
    {
        // Moves the login aside instead of deleting it, so the first-time form
        // opens pre-filled with the device's own connection.
        if (File.Exists(SetupFile))
            File.Move(SetupFile, LoggedOutFile, overwrite: true);
        System.Windows.Forms.Application.Restart();
    }

    public static void ChangeStore(int organizationalUnitId, string storeName, string dataFolder)
    {
        // The device's own address and access key are kept; restarting selects
        // the new store.
        var choice = Load();
        // Without a stored setup there is nothing to edit, and the restart alone proceeds to
        // first-time setup.
        if (choice is not null)
        {
            File.WriteAllText(SetupFile, JsonSerializer.Serialize(choice with
            {
                OrganizationalUnitId = organizationalUnitId,
                StoreName = storeName,
                DataFolder = RegisterFolder(dataFolder),
            }, Json));
        }
        // Restarting makes the app read setup.json afresh; nothing reloads it in-process.
        System.Windows.Forms.Application.Restart();
    }
}

sealed class WindowsDeviceSetupShell : IDeviceSetupShell
{
    public void SetUpAgain() => WindowsSetup.SetUpAgain();

    public void ChangeStore(int organizationalUnitId, string storeName, string dataFolder) =>
        WindowsSetup.ChangeStore(organizationalUnitId, storeName, dataFolder);
}

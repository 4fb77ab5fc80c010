using Qualara.PointOfSale.OfflinePos.App.Payments;
using Microsoft.Maui.Storage;

namespace Qualara.PointOfSale.OfflinePos.Maui;

// The device's secrets, kept in SecureStorage.
public sealed class MauiDeviceSecrets : IDeviceSecrets
{
    /// <summary>
    /// No key stored and a null value both come back as null, since SetAsync removes the key
    /// instead of storing null.
    /// </summary>
    public Task<string?> GetAsync(string key) =>
        SecureStorage.Default.GetAsync(key);

    // A null value removes the key rather than storing it.
    public async Task SetAsync(string key, string value)
    {
        // The parameter is not declared nullable, yet a null passed in removes the entry.
        if (value is null)
        {
            SecureStorage.Default.Remove(key);
        }
        else
        {
            await SecureStorage.Default.SetAsync(key, value);
        }
    }
}

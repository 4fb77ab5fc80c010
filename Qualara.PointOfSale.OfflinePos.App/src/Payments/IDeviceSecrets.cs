namespace Qualara.PointOfSale.OfflinePos.App.Payments;

/// <summary>Secrets kept on this device (the terminal's keys); setting null removes one.</summary>
public interface IDeviceSecrets
{
    Task<string?> GetAsync(string key);

    Task SetAsync(string key, string value);
}

/*
 * Reads the API base URL and secret token from configuration once, at construction;
 * OverrideBaseUrl can be set afterwards.
 */
using Qualara.Core.Contract.Config;

namespace Qualara.EconomicClient.Settings;

public class EconomicHttpClientSettings
{
    public EconomicHttpClientSettings(IKeyValueConfiguration configuration)
    {
        BaseUrl = configuration.GetStringValue(Keys.BaseUrl);
        AppSecretToken = configuration.GetStringValue(Keys.AppSecretToken);
    }

    public string BaseUrl { get;  }
    public string? OverrideBaseUrl { get; set; }

    public string AppSecretToken { get; }

    /// <summary>
    /// Configuration key names that the constructor looks up.
    /// </summary>
    private static class Keys
    {
        public static readonly string BaseUrl = "EconomicRestApiBaseUrl";
        public static readonly string AppSecretToken = "EconomicRestApiAppSecretToken";
    }
}

using Newtonsoft.Json;

namespace Qualara.EBikeConnectClient.Http.Models;

/// <summary>
/// Reply of the token endpoint.
/// </summary>
public class EBikeConnectToken
{
    [JsonProperty("access_token")]
    public required string AccessToken { get; set; }

    /// <summary>
    /// Lifetime in seconds.
    /// </summary>
    [JsonProperty("expires_in")]
    public int ExpiresIn { get; set; }
}

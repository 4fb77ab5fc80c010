/*
 * Settings for reaching the API. The token URL is built from Oauth2Endpoint and ApiVersion. A null
 * ClientId, ClientSecret or RefreshToken is sent as an empty string.
 */
namespace Qualara.EBikeConnectClient.Http.Models;

public class EBikeConnectionInfo : IEBikeConnectionInfo
{
    public string? Oauth2Endpoint { get; set; }
    public string? ApiEndpoint { get; set; }
    public string? ApiVersion { get; set; }
    public string? ClientId { get; set; }
    public string? ClientSecret { get; set; }
    public string? ClientLanguage { get; set; }
    public string? CompanyName { get; set; }
    public string? RefreshToken { get; set; }
}

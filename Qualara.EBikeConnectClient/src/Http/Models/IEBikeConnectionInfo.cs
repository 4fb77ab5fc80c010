namespace Qualara.EBikeConnectClient.Http.Models;

/// <summary>
/// Connection settings read by the HTTP client; filled from the step parameters before a run.
/// </summary>
public interface IEBikeConnectionInfo
{
    string? Oauth2Endpoint { get; set; }
    string? ApiEndpoint { get; set; }
    string? ApiVersion { get; set; }
    string? ClientId { get; set; }
    string? ClientSecret { get; set; }
    string? ClientLanguage { get; set; }
    string? CompanyName { get; set; }
    string? RefreshToken { get; set; }
}

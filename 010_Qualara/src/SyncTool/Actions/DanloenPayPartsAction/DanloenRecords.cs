using System.Net.Http.Headers;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction;

/// <summary>
/// Units is nullable on a read pay part but required on input. DanloenPayPartMeta.UnitsAllowed
/// tells whether a code takes units.
/// </summary>
public record DanloenPayPart(string Id, string EmployeeId, string Code, int? Units);

public record DanloenPayPartInput(string EmployeeId, string Code, int Units);

public record DanloenPayPartMeta(string Code, string Description, bool UnitsAllowed);

/// <summary>
/// Thrown when the token endpoint rejects a refresh token, so that callers can tell this case apart
/// from other failures.
/// </summary>
public class DanloenRefreshTokenRejectedException : Exception
{
    public DanloenRefreshTokenRejectedException(string message) : base(message)
    {
    }
}

/// <summary>
/// The Danlon identity endpoints, resolved from the connection's Environment so that live data
/// and test data don't get mixed.
/// </summary>
public record DanloenEndpoints(string AuthorizeUrl, string TokenUrl, string GraphQlUrl)
{
    /// <summary>
    /// The endpoints for a Danlon environment: "Production" for live data, anything else the
    /// demo service.
    /// </summary>
    public static DanloenEndpoints For(string environment)
    {
        // The "DanloenUrl" setting (key-value configuration) points all three at another host, such as a
        // stand-in on this machine: {url}/auth, {url}/token and {url}/graphql.
        if (Qualara.Core.Config.KeyValueConfiguration.Instance.Dictionary.TryGetValue("DanloenUrl", out var url) && !string.IsNullOrWhiteSpace(url))
        {
            return new DanloenEndpoints(url.TrimEnd('/') + "/auth", url.TrimEnd('/') + "/token", url.TrimEnd('/') + "/graphql");
        }
        // A null or blank environment, or any misspelling, falls through to the demo endpoints.
        // Only "Production", ignoring case and surrounding spaces, selects live data; for example
        // " production " matches.
        if (string.Equals(environment?.Trim(), "Production", StringComparison.OrdinalIgnoreCase))
        {
            return new DanloenEndpoints(
                "https://auth.danlon.dk/auth/realms/danlon/protocol/openid-connect/auth",
                "https://auth.danlon.dk/auth/realms/danlon/protocol/openid-connect/token",
                "https://api.danlon.dk/graphql");
        }
        return new DanloenEndpoints(
            "https://auth.lessor.dk/auth/realms/danlon-integration-demo/protocol/openid-connect/auth",
            "https://auth.lessor.dk/auth/realms/danlon-integration-demo/protocol/openid-connect/token",
            "https://api-demo.danlon.dk/graphql");
    }
}

/// <summary>
/// RefreshToken is nullable because a token response may come without one.
/// </summary>
public record DanloenTokens(string AccessToken, string? RefreshToken);

public record DanloenEmployee(string Id, bool Active, string Name, string Email);

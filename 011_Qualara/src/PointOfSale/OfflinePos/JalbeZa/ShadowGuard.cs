using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa;

/// <summary>
/// Checks the address of a gateway before this software talks to it.
///
/// <para>
/// What is allowed is Sapera's own infrastructure, no more than that. Production is
/// <c>https://prodNN.pos-platform.example</c>, where NN is one or more digits
/// (prod01, prod39, prod1024, …). Each of them has a shadow platform at
/// <c>https://prodNNshadow.pos-platform.example</c>. Staging is
/// <c>https://stg.pos-platform.example</c> and the demo environment
/// <c>https://demo.pos-platform.example</c>. The host is matched as a whole, anchored
/// at both ends, so <c>https://prod1.pos-platform.example.attacker.example</c>
/// and <c>https://notprod1.pos-platform.example</c> are refused.
/// </para>
///
/// <para>
/// Running Sapera's components locally is allowed too: an <c>http</c> or <c>https</c>
/// address on <c>localhost</c>, <c>127.0.0.1</c> or <c>[::1]</c>.
/// </para>
/// </summary>
public static partial class ShadowGuard
{
    public const string StagingHost = "stg.pos-platform.example";

    /// <summary>
    /// A complete demo environment. Like staging it exists so that someone can
    /// rehearse without the consequences of going live, so no text message is sent
    /// from it (see <see cref="IsSmsBlocked(string, string)"/>).
    /// </summary>
    public const string DemoHost = "demo.pos-platform.example";

    /// <summary>
    /// <b>True</b> if the address is a shadow platform, or a local server.
    /// </summary>
    public static bool IsShadow(string gatewayUrl)
    {
        // An unparsable address or one with leading or trailing blanks removed is judged after
        // Trim; a string that is not absolute yields false rather than throwing.
        bool accepted = Uri.TryCreate(gatewayUrl.Trim(), UriKind.Absolute, out var uri);
        // Only https counts for a shadow host, and the port is not checked, unlike production; a
        // loopback address is counted here as well, over http or https.
        return accepted && ((uri!.Scheme == Uri.UriSchemeHttps && ShadowHost().IsMatch(uri.Host)) || IsLocal(uri));
    }

    /// <summary>
    /// <b>True</b> if the address is staging.
    /// </summary>
    public static bool IsStaging(string gatewayUrl)
    {
        bool accepted = Uri.TryCreate(gatewayUrl.Trim(), UriKind.Absolute, out var uri);
        // The host comparison ignores case, and any port or path is accepted on staging.
        return accepted && uri!.Scheme == Uri.UriSchemeHttps
            && string.Equals(uri.Host, StagingHost, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// <b>True</b> if the address is the demo environment.
    /// </summary>
    public static bool IsDemo(string gatewayUrl)
    {
        bool accepted = Uri.TryCreate(gatewayUrl.Trim(), UriKind.Absolute, out var uri);
        return accepted && uri!.Scheme == Uri.UriSchemeHttps
            && string.Equals(uri.Host, DemoHost, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// <b>True</b> if the address is production itself: the plain platform
    /// address on the default port, <c>https://prodNN.pos-platform.example</c>, where NN
    /// is one or more digits. The shadow platform sits on a <see cref="ShadowHost()"/>, and
    /// staging on its own host, so this answers for production and for nothing else.
    /// </summary>
    public static bool IsProduction(string gatewayUrl)
    {
        bool accepted = Uri.TryCreate(gatewayUrl.Trim(), UriKind.Absolute, out var uri);
        // The port must be the https default, so prod01 on any other port is not production here,
        // though the shadow and staging checks have no such rule.
        return accepted && uri!.Scheme == Uri.UriSchemeHttps && uri.IsDefaultPort
            && ProductionHostName().IsMatch(uri.Host);
    }

    /// <summary>
    /// <b>True</b> if this software is allowed to connect to <paramref name="tenant"/>
    /// on <paramref name="gatewayUrl"/>: production, a shadow platform, staging, the demo
    /// environment, or one of Sapera's own components running on this machine.
    /// <paramref name="tenant"/> is not used in deciding this.
    /// </summary>
    public static bool IsAllowed(string gatewayUrl, string tenant) => IsAllowedGateway(gatewayUrl);

    /// <summary>
    /// <b>True</b> if this is a place where no text message may be sent — staging, or
    /// the demo environment.
    /// </summary>
    public static bool IsSmsBlocked(string gatewayUrl, string tenant) =>
        IsStaging(gatewayUrl) || IsDemo(gatewayUrl);

    /// <summary>
    /// Asserts that this software may talk to <paramref name="gatewayUrl"/>, and throws
    /// an <see cref="InvalidOperationException"/> otherwise.
    /// </summary>
    public static void Require(string gatewayUrl)
    {
        // Every allowed place goes through IsAllowedGateway, so a host added to one of the checks
        // above is accepted here without further change.
        if (!IsAllowedGateway(gatewayUrl))
            throw new InvalidOperationException(
                $"Refusing to connect to {gatewayUrl}: only Sapera's platforms " +
                $"(https://prodNN.pos-platform.example, " +
                $"https://prodNNshadow.pos-platform.example, " +
                $"https://{StagingHost}, https://{DemoHost}) and a local Sapera (localhost) are allowed");
    }

    /// <summary>Like <see cref="Require(string)"/>, but for logging in to a tenant.</summary>
    public static void Require(string gatewayUrl, string tenant)
    {
        // The tenant is passed along but the decision rests on the gateway alone.
        if (!IsAllowed(gatewayUrl, tenant))
            throw new InvalidOperationException(
                $"Refusing to log in to {tenant} on {gatewayUrl}: only a tenant on " +
                $"Sapera's platforms or a local Sapera is allowed");
    }

    // Every place Sapera's platforms are served from — production, its shadow, staging,
    // the demo environment, and a local server.
    private static bool IsAllowedGateway(string gatewayUrl) =>
        IsProduction(gatewayUrl) || IsShadow(gatewayUrl) || IsStaging(gatewayUrl)
        || IsDemo(gatewayUrl);

    // Sapera's own components running on this machine: a local server.
    private static bool IsLocal(Uri uri) =>
        (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
        && uri.IsLoopback
        && (uri.Host == "localhost" || uri.Host == "127.0.0.1" || uri.Host == "[::1]");

    /// <summary>
    /// Anchored at both ends, so a longer host that merely contains this name, or one with a
    /// prefix, does not match.
    /// </summary>
    [GeneratedRegex(@"^prod\d+shadow\.pos-platform\.example$",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)]
    private static partial Regex ShadowHost();

    // prod01, prod39, prod1024 and so on: one or more digits.
    [GeneratedRegex(@"^prod\d+\.pos-platform\.example$",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)]
    private static partial Regex ProductionHostName();
}

using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// The address of a sync server as the setup shows it: the server, and the tenant and platform whose data it serves,
/// as in <c>https://server/platforms/{platform}/tenants/{tenant}/</c>.
/// </summary>
public static class SyncServerAddress
{
	/// <summary>The server, tenant and platform of an address; an address without a tenant comes back whole.</summary>
	public static (string Address, string? Tenant, string? PlatformName) Split(string? address)
	{
		var match = SaperaServerUrl.Match((address ?? "").Trim());
		return match.Success
			? (match.Groups["server"].Value, Uri.UnescapeDataString(match.Groups["tenant"].Value),
				match.Groups["platform"].Success ? Uri.UnescapeDataString(match.Groups["platform"].Value) : null)
			: ((address ?? "").Trim(), null, null);
	}

	/// <summary>The base address for the server, tenant and platform; null when the server is not a web address.</summary>
	public static Uri? For(string? address, string? tenant, string? platformName)
	{
		var server = (address ?? "").Trim();
		if (!server.EndsWith('/'))
			server += "/";
		if (!Uri.TryCreate(server, UriKind.Absolute, out var uri) || uri.Scheme is not ("http" or "https"))
			return null;
		if (string.IsNullOrWhiteSpace(tenant))
			return uri;
		var platform = string.IsNullOrWhiteSpace(platformName) ? "" : $"platforms/{Uri.EscapeDataString(platformName.Trim())}/";
		return new Uri(uri, $"{platform}tenants/{Uri.EscapeDataString(tenant.Trim())}/");
	}
}

internal static partial class SaperaServerUrl
{
	internal static Match Match(string address) => Matcher().Match(address);
}

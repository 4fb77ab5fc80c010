/*
 * Defines a generated, case-insensitive pattern that splits a URL ending in tenants/{tenant} into
 * the server base (with its trailing slash), an optional platform and the tenant.
 */
using System.Text.RegularExpressions;

namespace Qualara.PointOfSale.OfflinePos.Store;

internal static partial class SaperaServerUrl
{
    [GeneratedRegex("^(?<server>.+?/)(platforms/(?<platform>[^/]+)/)?tenants/(?<tenant>[^/]+)/?$", RegexOptions.IgnoreCase)]
    private static partial Regex Matcher();
}

namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.PointOfSale.OfflinePos.Store.Localization;

/// <summary>
/// Which platform is behind the connection. Only local, shadow, staging and demo systems get a
/// mark; a production connection is unmarked.
/// </summary>
public sealed record PlatformLabel(string Name, string? TestMark)
{
    public bool IsTest => TestMark is not null;

    public static PlatformLabel? For(string gatewayUrl)
    {
        // A URL that isn't absolute gives no label at all.
        if (!Uri.TryCreate(gatewayUrl, UriKind.Absolute, out var uri)) return null;
        var host = uri.Host;
        // The first label of the host name, lower-cased, decides the environment; for
        // "stg-api.example.com" it is "stg-api".
        var first = host.Split('.')[0].ToLowerInvariant();
        // A loopback or private network address has no name behind it, so the host itself is the label.
        if (uri.IsLoopback || host.StartsWith("192.168.", StringComparison.Ordinal)
            || host.StartsWith("10.", StringComparison.Ordinal))
            return new(host, Texts.L("Lokal"));
        // "kunde1shadow" is named "kunde1shadow" and marked "Shadow · kunde1".
        if (first.EndsWith("shadow", StringComparison.Ordinal))
            return new(first, "Shadow · " + first[..^"shadow".Length]);
        if (first.StartsWith("stg", StringComparison.Ordinal) || first.StartsWith("staging", StringComparison.Ordinal))
            return new(first, "Staging");
        if (first.StartsWith("demo", StringComparison.Ordinal)) return new(first, "Demo");
        // Anything else is taken as production and gets no mark.
        return new(first, null);
    }
}

using System.Reflection;

namespace Qualara.PointOfSale.OfflinePos.App.Updates;

/// <summary>
/// The installed version of the app, from the program's informational version "version+commit";
/// without a commit part <see cref="Commit"/> is null.
/// </summary>
public sealed class AppVersion
{
    public AppVersion()
    {
        var assembly = Assembly.GetEntryAssembly() ?? typeof(AppVersion).Assembly;
        var informational = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                            ?? assembly.GetName().Version?.ToString() ?? "0.0.0";
        var plus = informational.IndexOf('+');
        Version = plus < 0 ? informational : informational[..plus];
        Commit = plus < 0 || plus == informational.Length - 1 ? null : informational[(plus + 1)..];
    }

    public string Version { get; }

    public string? Commit { get; }

    /// <summary>The first 7 characters of the commit, as it is shown.</summary>
    public string? ShortCommit => Commit is { Length: > 7 } commit ? commit[..7] : Commit;
}

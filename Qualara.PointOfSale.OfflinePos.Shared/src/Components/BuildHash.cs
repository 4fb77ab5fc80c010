namespace Qualara.PointOfSale.OfflinePos.Shared.Components;

/// <summary>
/// Goes in the query of the script modules the screens load, so a cached module is never used after
/// an update. New on every start of the program, which every update ends with.
/// </summary>
public static class BuildHash
{
    public static string Value { get; } = DateTime.UtcNow.Ticks.ToString("x");
}

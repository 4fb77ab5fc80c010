/*
 * Resolves types from an optional helper assembly by name: first through normal type resolution,
 * then by loading the DLL next to the application, reporting availability when one known type
 * resolves.
 */
namespace Qualara.SyncTool.Common;

#nullable enable

/// <summary>
/// Locates the optional Windows-only helper assembly without a compile-time reference.
/// </summary>
public static class WindowsHelperAssembly
{
    private const string AssemblyName = "Qualara.SyncTool.Windows";

    /// <summary>
    /// The file probe and load run once, on the first fallback lookup; a missing or failed load
    /// stays null afterwards.
    /// </summary>
    private static readonly Lazy<System.Reflection.Assembly?> Instance = new(Load);

    public static bool IsAvailable => GetType("Qualara.SyncTool.Common.WindowsCredentialStore") is not null;

    public static Type? GetType(string fullTypeName) =>
        Type.GetType($"{fullTypeName}, {AssemblyName}") ?? Instance.Value?.GetType(fullTypeName);

    private static System.Reflection.Assembly? Load()
    {
        try
        {
            var candidate = Path.Combine(AppContext.BaseDirectory, $"{AssemblyName}.dll");
            return File.Exists(candidate) ? System.Reflection.Assembly.LoadFrom(candidate) : null;
        }
        catch
        {
            return null;
        }
    }
}

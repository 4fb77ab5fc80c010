namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Provides application names for UI app navigation services.
/// </summary>
public static class UiAppNames
{
    /// <summary>
    /// Financial application name.
    /// </summary>
    public const string Financial = "financial";
}

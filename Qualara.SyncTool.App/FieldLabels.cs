using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>
/// Labels and help of the fields of the selected action, from the SyncTool resources: "Field_{action}_{column}"
/// (the action name without spaces) before "Field_{column}"; the help likewise under "FieldHelp_".
/// </summary>
public static class FieldLabels
{
    /// <summary>The action of the selected step.</summary>
    public static string? ActiveActionName { get; set; }

    public static string ColumnHeader(string? column) => Lookup("Field_", column) ?? column ?? string.Empty;

    public static string? HelpFor(string? column) => Lookup("FieldHelp_", column);

    private static string? Lookup(string prefix, string? column)
    {
        if (string.IsNullOrEmpty(column))
        {
            return null;
        }

        var action = ActiveActionName?.Replace(" ", "");
        var text = string.IsNullOrEmpty(action) ? null : Resource.ResourceManager.GetString(prefix + action + "_" + column, Resource.Culture);
        return string.IsNullOrEmpty(text) ? Resource.ResourceManager.GetString(prefix + column, Resource.Culture) is { Length: > 0 } generic ? generic : null : text;
    }
}

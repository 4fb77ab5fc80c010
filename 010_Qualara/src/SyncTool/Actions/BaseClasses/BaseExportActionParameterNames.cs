/*
 * Holds the parameter name used by export steps.
 */
namespace Qualara.SyncTool.Actions.BaseClasses;

public static class BaseExportActionParameterNames
{
    public static string CultureName = "CultureName";

}

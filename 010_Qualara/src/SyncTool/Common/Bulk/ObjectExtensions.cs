namespace Qualara.SyncTool.Common.Bulk;

/// <summary>Runs a setup on a value inside an expression, for the requests built in one call.</summary>
internal static class ObjectExtensions
{
    public static T Also<T>(this T value, Action<T> action)
    {
        action(value);
        return value;
    }
}

/*
 * Record for one open point with an optional number, priority and text.
 */
namespace Qualara.SyncTool.Ai;

public sealed record ConversionOpenPoint(
    int? Number,
    string Priority,
    string Text)
{
    /// <summary>
    /// A Number of 7 gives "#7"; a null Number gives an empty label.
    /// </summary>
    public string Label => Number is { } n ? "#" + n.ToString(System.Globalization.CultureInfo.InvariantCulture) : "";
}

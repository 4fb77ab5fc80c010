/*
 * Maps a row status to a light background: green for "New", amber for "Changed". The match is
 * case-sensitive, so any other value, including null, gets a transparent background.
 */
using Avalonia.Media;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>Backgrounds of the result grid's rows by their status.</summary>
public static class StatusBrushes
{
    public static readonly IBrush Failed = new SolidColorBrush(Color.FromRgb(255, 205, 210));
    private static readonly IBrush New = new SolidColorBrush(Color.FromRgb(200, 230, 201));
    private static readonly IBrush Changed = new SolidColorBrush(Color.FromRgb(255, 236, 179));

    public static IBrush For(string? status) => status switch
    {
        "New" => New,
        "Changed" => Changed,
        _ => Brushes.Transparent,
    };
}

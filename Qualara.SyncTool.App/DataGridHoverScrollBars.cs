using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.VisualTree;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>Shows a grid's scroll bars in full while the pointer is over the grid, and lets them hide again after.</summary>
public static class DataGridHoverScrollBars
{
    public static void Attach(DataGrid grid)
    {
        grid.PointerEntered += (_, _) => SetAutoHide(grid, false);
        grid.PointerExited += (_, _) => SetAutoHide(grid, true);
    }

    private static void SetAutoHide(DataGrid grid, bool autoHide)
    {
        foreach (var scrollBar in grid.GetVisualDescendants().OfType<ScrollBar>())
        {
            scrollBar.AllowAutoHide = autoHide;
        }
    }
}

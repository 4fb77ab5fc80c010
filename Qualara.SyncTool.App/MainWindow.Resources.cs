namespace Qualara.SyncTool.UI.Avalonia;

public partial class MainWindow
{
    /// <summary>
    /// The UI strings under the name the window's code uses for them (<c>Resources.X</c>), which the inherited
    /// <c>Window.Resources</c> dictionary would otherwise take.
    /// </summary>
    private new sealed class Resources : global::Qualara.SyncTool.UI.Avalonia.Resources
    {
    }
}

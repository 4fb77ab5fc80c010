using Avalonia.Controls;

namespace Qualara.SyncTool.UI.Avalonia;

public partial class RegExReplaceEditorDialog : Window
{
}

/*
 * Code-behind for a modal window that lets the user choose a worksheet name. The dialog returns
 * the chosen name through Close, or null on cancel.
 */
namespace Qualara.SyncTool.UI.Avalonia;

public partial class ExcelSheetDialog : global::Avalonia.Controls.Window
{
    public ExcelSheetDialog()
    {
        InitializeComponent();
    }

    public ExcelSheetDialog(IReadOnlyList<string> sheetNames) : this()
    {
        SheetList.ItemsSource = sheetNames;
        // Preselects the first sheet so OK returns a name at once; with an empty list, Accept
        // returns null.
        if (sheetNames.Count > 0) SheetList.SelectedIndex = 0;
    }

    private void Accept() => Close(SheetList.SelectedItem as string);

    private void OkButton_OnClick(object sender, global::Avalonia.Interactivity.RoutedEventArgs e) => Accept();
    private void SheetList_OnDoubleTapped(object sender, global::Avalonia.Input.TappedEventArgs e) => Accept();
    private void CancelButton_OnClick(object sender, global::Avalonia.Interactivity.RoutedEventArgs e) => Close(null);
}

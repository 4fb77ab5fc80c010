/*
 * Wires the main window's interaction code: the constructor enables Ctrl+C copying of the selected
 * DataGridStepDetails cells and builds an update service that runs once the window opens. Three
 * handlers act on a ValueSetAction taken from the sender's DataContext. The copy handler also
 * remembers that action so the SharePoint search and regex edit handlers can reuse it when their
 * sender has none.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using CommunityToolkit.Mvvm.DependencyInjection;
using Qualara.SyncTool.UI.Avalonia.Controls;
using Qualara.SyncTool.UI.Avalonia.ViewModels;
using Qualara.SyncTool.UI.Avalonia.Views;

namespace Qualara.SyncTool.UI.Avalonia
{
    public partial class MainWindow : Window
    {
        private readonly AppUpdateService _appUpdateService;
        /// <summary>
        /// Written only by CopyParameterValue_OnClick, so the fallback may point to an action
        /// copied earlier rather than the one currently shown.
        /// </summary>
        private ViewModels.ValueSetAction? _lastContextMenuAction;

        public MainWindow()
        {
            InitializeComponent();
            EnableTextSelectionCopy();

            // Ioc.Default must be configured before this window is constructed, or
            // GetRequiredService throws.
            _appUpdateService = new AppUpdateService(
                Ioc.Default.GetRequiredService<ProfileService>(),
                Ioc.Default.GetRequiredService<AppLogService>());
        }

        private void EnableTextSelectionCopy()
        {
            //enable copy to clipboard
            this.KeyDown += (sender, e) => {
                
                // Exact equality means Ctrl+Shift+C or other added modifiers do not copy.
                if (e.Key == Key.C && e.KeyModifiers == KeyModifiers.Control)
                {
                    var topLevel = TopLevel.GetTopLevel(this);
                    if (topLevel?.Clipboard is not null)
                    {
                        // The clipboard task is not awaited, so the log line is written before the
                        // copy finishes.
                        topLevel.Clipboard.SetTextAsync(CommonSqlReplacement.DataGridSelectedCellsToText(this.FindControl<DataGrid>("DataGridStepDetails")));
                        App.LogOutput("text copied to clipboard");
                    }
                }
            };
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            // The check is started but not awaited, so opening the window does not wait for it.
            _ = _appUpdateService.CheckForUpdateOnStartupAsync();
        }

        private void CopyParameterValue_OnClick(object? sender, RoutedEventArgs e)
        {
            if (sender is not MenuItem { DataContext: ValueSetAction action })
            {
                return;
            }

            _lastContextMenuAction = action;
            if (TopLevel.GetTopLevel(this)?.Clipboard is { } clipboard)
            {
                // A null ParameterValue copies an empty string.
                _ = clipboard.SetTextAsync(action.ParameterValue ?? string.Empty);
            }
        }

        private async void SearchSharePointFile_OnClick(object? sender, RoutedEventArgs e)
        {
            // Falls back to the last copied action when the sender's DataContext is not a
            // ValueSetAction.
            ValueSetAction? action = sender is InputElement element && element.DataContext is ValueSetAction elementAction
                ? elementAction
                : _lastContextMenuAction;
            if (action is null)
            {
                return;
            }

            await SharePointSearchWindow.OpenForActionAsync(
                this,
                Ioc.Default.GetRequiredService<AppSettingsService>(),
                Ioc.Default.GetRequiredService<AppLogService>(),
                action);
        }

        private void EditRegExReplace_OnClick(object? sender, RoutedEventArgs e)
        {
            ValueSetAction? action = sender is InputElement element && element.DataContext is ValueSetAction elementAction
                ? elementAction
                : _lastContextMenuAction;
            if (action is null)
            {
                return;
            }

            // ShowDialog is not awaited, so this handler returns while the dialog is still open.
            new RegExReplaceParameterWindow(action).ShowDialog(this);
        }
    }
}

/*
 * Builds modal Avalonia windows in code for messages, yes/no questions, multi-option choices and
 * picking one string from a list. Each public method creates a window, fills it with a message or
 * list and a row of buttons, and gives each button a click handler. The handler writes a local
 * result variable and closes the window. The method then awaits ShowDialog on the owner and
 * returns that variable, so closing the window any other way returns its starting value.
 */
namespace Qualara.SyncTool.UI.Avalonia;

public static class Dialogs
{
    public static Task ShowInfoAsync(global::Avalonia.Controls.Window owner, string message, string title = "")
        => ShowAsync(owner, message, title, yesNo: false);

    public static Task<bool> ShowYesNoAsync(global::Avalonia.Controls.Window owner, string message, string title = "")
        => ShowAsync(owner, message, title, yesNo: true);

    private static async Task<bool> ShowAsync(global::Avalonia.Controls.Window owner, string message, string title, bool yesNo)
    {
        // Stays false unless the first button's handler runs, so closing from the title bar counts
        // as "no".
        var result = false;

        var dialog = new global::Avalonia.Controls.Window
        {
            Title = title,
            Width = 440,
            SizeToContent = global::Avalonia.Controls.SizeToContent.Height,
            CanResize = false,
            WindowStartupLocation = global::Avalonia.Controls.WindowStartupLocation.CenterOwner
        };

        var okButton = new global::Avalonia.Controls.Button
        {
            // In info mode the single OK button still sets result to true, but ShowInfoAsync
            // returns only a Task, so callers never see the value.
            Content = yesNo ? Resources.CommonYes : Resources.CommonOk,
            MinWidth = 80,
            IsDefault = true
        };
        // The result is set before Close so it is already in place when the awaited ShowDialog
        // completes.
        okButton.Click += (_, _) => { result = true; dialog.Close(); };

        var buttonPanel = new global::Avalonia.Controls.StackPanel
        {
            Orientation = global::Avalonia.Layout.Orientation.Horizontal,
            HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Right,
            Spacing = 8
        };
        buttonPanel.Children.Add(okButton);

        // Only yes/no mode gets a second button; IsCancel lets Escape press it, just as IsDefault
        // lets Enter press the first.
        if (yesNo)
        {
            var noButton = new global::Avalonia.Controls.Button
            {
                Content = Resources.CommonNo,
                MinWidth = 80,
                IsCancel = true
            };
            noButton.Click += (_, _) => { result = false; dialog.Close(); };
            buttonPanel.Children.Add(noButton);
        }

        dialog.Content = new global::Avalonia.Controls.StackPanel
        {
            Margin = new global::Avalonia.Thickness(16),
            Spacing = 16,
            Children =
            {
                MessageBlock(message),
                buttonPanel
            }
        };

        // Execution resumes only after the dialog has closed, which is why result can be read on
        // the next line.
        await dialog.ShowDialog(owner);
        return result;
    }

    /// <summary>
    /// Wraps the text and caps it at 360 pixels of height, with a vertical scrollbar beyond that,
    /// so a long message cannot stretch a height-sized dialog without limit.
    /// </summary>
    private static global::Avalonia.Controls.Control MessageBlock(string message)
        => new global::Avalonia.Controls.ScrollViewer
        {
            MaxHeight = 360,
            HorizontalScrollBarVisibility = global::Avalonia.Controls.Primitives.ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = global::Avalonia.Controls.Primitives.ScrollBarVisibility.Auto,
            Content = new global::Avalonia.Controls.TextBlock { Text = message, TextWrapping = global::Avalonia.Media.TextWrapping.Wrap }
        };

    /// <summary>
    /// Multi-option dialog: arbitrary buttons + a cancel button.
    /// </summary>
    public static async Task<string?> ShowChoiceAsync(
        global::Avalonia.Controls.Window owner, string message, string title,
        IReadOnlyList<(string Id, string Label)> options, string? cancelLabel = null)
    {
        // Null means cancel, or the window was closed without picking an option.
        string? result = null;

        var dialog = new global::Avalonia.Controls.Window
        {
            Title = title,
            Width = 560,
            SizeToContent = global::Avalonia.Controls.SizeToContent.Height,
            CanResize = false,
            WindowStartupLocation = global::Avalonia.Controls.WindowStartupLocation.CenterOwner
        };

        // A WrapPanel lets many options flow onto extra rows within the 560 width. The left and
        // top margins on each button space them within and between rows.
        var buttonPanel = new global::Avalonia.Controls.WrapPanel
        {
            HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Right
        };

        // Only the first option becomes the Enter default. For example, with options ("a","A") and
        // ("b","B"), Enter returns "a" and clicking B returns "b".
        bool first = true;
        foreach (var (id, label) in options)
        {
            // Each handler captures its own Id, so the caller gets the option's Id rather than its
            // label.
            var capturedId = id;
            var btn = new global::Avalonia.Controls.Button
            {
                Content = label,
                MinWidth = 80,
                IsDefault = first,
                Margin = new global::Avalonia.Thickness(8, 4, 0, 0)
            };
            btn.Click += (_, _) => { result = capturedId; dialog.Close(); };
            buttonPanel.Children.Add(btn);
            first = false;
        }

        // The cancel button is always added after all options and falls back to the shared Cancel
        // text when no label is given.
        var cancelButton = new global::Avalonia.Controls.Button
        {
            Content = cancelLabel ?? Resources.CommonCancel,
            MinWidth = 80,
            IsCancel = true,
            Margin = new global::Avalonia.Thickness(8, 4, 0, 0)
        };
        cancelButton.Click += (_, _) => { result = null; dialog.Close(); };
        buttonPanel.Children.Add(cancelButton);

        dialog.Content = new global::Avalonia.Controls.StackPanel
        {
            Margin = new global::Avalonia.Thickness(16),
            Spacing = 16,
            Children =
            {
                MessageBlock(message),
                buttonPanel
            }
        };

        await dialog.ShowDialog(owner);
        return result;
    }

    /// <summary>
    /// Single-item picker from a list of strings.
    /// </summary>
    public static async Task<string?> ShowListSelectAsync(
        global::Avalonia.Controls.Window owner, string title,
        IEnumerable<string> items, string? selected = null)
    {
        // Null on cancel, on closing the window, or on OK with nothing selected.
        string? result = null;

        var dialog = new global::Avalonia.Controls.Window
        {
            Title = title,
            Width = 420,
            Height = 380,
            WindowStartupLocation = global::Avalonia.Controls.WindowStartupLocation.CenterOwner
        };

        var list = new global::Avalonia.Controls.ListBox { ItemsSource = items.ToList() };
        if (selected != null) list.SelectedItem = selected;

        var ok = new global::Avalonia.Controls.Button
        {
            Content = Resources.CommonOk,
            MinWidth = 80,
            IsDefault = true
        };
        // The "as string" cast yields null when no item is selected, so the caller cannot tell
        // that case from cancelling.
        ok.Click += (_, _) => { result = list.SelectedItem as string; dialog.Close(); };

        var cancel = new global::Avalonia.Controls.Button
        {
            Content = Resources.CommonCancel,
            MinWidth = 80,
            IsCancel = true
        };
        cancel.Click += (_, _) => { result = null; dialog.Close(); };

        var panel = new global::Avalonia.Controls.StackPanel
        {
            Orientation = global::Avalonia.Layout.Orientation.Horizontal,
            HorizontalAlignment = global::Avalonia.Layout.HorizontalAlignment.Right,
            Spacing = 8
        };
        panel.Children.Add(ok);
        panel.Children.Add(cancel);

        // The order of adding children matters: the button row is docked to the bottom first, and
        // the list is added last so it fills the remaining space.
        var content = new global::Avalonia.Controls.DockPanel { Margin = new global::Avalonia.Thickness(12) };
        content.Children.Add(panel);
        global::Avalonia.Controls.DockPanel.SetDock(panel, global::Avalonia.Controls.Dock.Bottom);
        content.Children.Add(list);

        dialog.Content = content;
        await dialog.ShowDialog(owner);
        return result;
    }
}

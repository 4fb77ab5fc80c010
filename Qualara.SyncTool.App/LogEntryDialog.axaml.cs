/*
 * Dialog window that shows one text entry in a text box and lets the user copy it to the clipboard
 * or close the window.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace Qualara.SyncTool.UI.Avalonia
{
    public partial class LogEntryDialog : Window
    {
        public LogEntryDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the text box directly, with no separate backing field.
        /// </summary>
        public string Text
        {
            get => EntryTextBox.Text;
            set => EntryTextBox.Text = value;
        }

        private async void CopyButton_OnClick(object sender, RoutedEventArgs e)
        {
            var clipboard = this.Clipboard;
            // Copying is skipped when the window has no clipboard or the text is null.
            if (clipboard != null && this.Text != null)
            {
                await clipboard.SetTextAsync(this.Text);
            }
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

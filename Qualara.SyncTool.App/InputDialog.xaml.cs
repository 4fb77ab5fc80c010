/*
 * A window holding one text box with OK and Cancel buttons; its properties pass straight through
 * to the named controls, and the buttons close the window with true or false as the dialog result.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Qualara.SyncTool.UI.Avalonia
{
    public partial class InputDialog : Window
    {
        public InputDialog()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return InputTextBox.Text; }
            set { InputTextBox.Text = value; }
        }

        public string OkButtonCaption
        {
            get { return OkButton.Content as string; }
            set { OkButton.Content = value; }
        }

        public string CancelButtonCaption
        {
            get { return CancelButton.Content as string; }
            set { CancelButton.Content = value; }
        }

        public bool AcceptReturn
        {
            get { return InputTextBox.AcceptsReturn; }
            set { InputTextBox.AcceptsReturn = value; }
        }

        public bool IsPassword
        {
            // Password mode counts as on whenever PasswordChar isn't NUL; setting it to false
            // restores '\0', which shows plain text.
            get { return InputTextBox.PasswordChar != '\0'; }
            set { InputTextBox.PasswordChar = value ? '•' : '\0'; }
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // This result is what the caller awaiting ShowDialog receives.
            Close(true);
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close(false);
        }
    }
}

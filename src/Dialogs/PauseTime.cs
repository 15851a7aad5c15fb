using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;

namespace MacroSystem.Dialogs
{
    /// <summary>
    /// Interaction logic for PauseTime.xaml
    /// </summary>
    public partial class PauseTime : Window
    {
        [DllImport("user32.dll", EntryPoint = "MapVirtualKeyW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern UInt32 MapVirtualKeyW(UInt32 uCode, UInt32 uMapType);

        [DllImport("user32", EntryPoint = "GetKeyNameTextW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetKeyNameTextW(UInt32 lParam, System.Text.StringBuilder lpString, int nSize);

        public PauseTime()
        {
            InitializeComponent();
        }


        private void TBtime_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only digits reach the box, so its text is an unsigned whole number of milliseconds,
            // or empty.
            e.Handled = !TextBoxTextAllowed(e.Text);
        }

        private void TBtime_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // A paste with no string content is always cancelled.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!TextBoxTextAllowed(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }

        private bool TextBoxTextAllowed(String text)
        {
            // Control characters pass so editing keys such as Backspace still work. An empty
            // string passes, because TrueForAll is true for no elements.
            return Array.TrueForAll<Char>(text.ToCharArray(),
                delegate(Char c) { return Char.IsDigit(c) || Char.IsControl(c); });
        }


        private void TBtime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space does not arrive through PreviewTextInput, so the digit filter would miss it
            // and it has to be blocked here.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void BNok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

    }
}

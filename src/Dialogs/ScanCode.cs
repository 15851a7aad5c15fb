using System;
using System.Windows;
using System.Windows.Input;

namespace MacroSystem.Dialogs
{
    /// <summary>
    /// Interaction logic for ScanCode.xaml
    /// </summary>
    public partial class ScanCode : Window
    {
        /// <summary>
        /// The scan code of the key last pressed in the box, with the extended bit.
        /// </summary>
        public ushort scancode;

        public ScanCode()
        {
            InitializeComponent();
        }

        private void TBscancode_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Alt keys, and keys held with Alt, come as Key.System with the key in SystemKey.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            scancode = (ushort)NativeMethods.MapVirtualKeyW((UInt32)KeyInterop.VirtualKeyFromKey(key), NativeMethods.MAPVK_VK_TO_VSC_EX);
            TBscancode.Text = Keypress.KeyName(scancode);
            // Handled, so the key is not typed into the box.
            e.Handled = true;
        }

        private void BNok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}

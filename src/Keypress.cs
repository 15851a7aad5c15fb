using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using MacroSystem.Dialogs;

namespace MacroSystem
{
    /// <summary>
    /// Presses, releases, or presses and releases one key.
    /// </summary>
    public class Keypress : MacroCommand
    {
        /// <summary>
        /// The key's scan code, with 0xE0 in the high byte for an extended key (arrows, right
        /// Ctrl and Alt), as MapVirtualKeyW's MAPVK_VK_TO_VSC_EX gives it.
        /// </summary>
        public ushort scancode;
        public bool press = true;
        public bool release = true;

        public override void Configure()
        {
            ScanCode dialog = new ScanCode();
            dialog.Owner = Application.Current.MainWindow;
            if (dialog.ShowDialog() == true)
            {
                scancode = dialog.scancode;
            }
        }

        public override void Execute()
        {
            List<NativeMethods.INPUT> inputs = new List<NativeMethods.INPUT>();
            if (press) inputs.Add(KeyInput(0));
            if (release) inputs.Add(KeyInput(NativeMethods.KEYEVENTF_KEYUP));
            NativeMethods.SendInput((uint)inputs.Count, inputs.ToArray(), Marshal.SizeOf(typeof(NativeMethods.INPUT)));
        }

        NativeMethods.INPUT KeyInput(uint flags)
        {
            NativeMethods.INPUT input = new NativeMethods.INPUT();
            input.type = NativeMethods.INPUT_KEYBOARD;
            input.u.ki.wScan = (ushort)(scancode & 0xFF);
            input.u.ki.dwFlags = flags | NativeMethods.KEYEVENTF_SCANCODE;
            if ((scancode & 0xFF00) != 0) input.u.ki.dwFlags |= NativeMethods.KEYEVENTF_EXTENDEDKEY;
            return input;
        }

        /// <summary>
        /// The name that Windows gives the key with this scan code.
        /// </summary>
        public static string KeyName(ushort scancode)
        {
            StringBuilder name = new StringBuilder(64);
            int extended = (scancode & 0xFF00) != 0 ? 1 << 24 : 0;
            NativeMethods.GetKeyNameTextW(((scancode & 0xFF) << 16) | extended, name, name.Capacity);
            return name.ToString();
        }

        public override string ToString()
        {
            string action = !release ? "Press " : !press ? "Release " : "Key ";
            return action + KeyName(scancode);
        }
    }
}

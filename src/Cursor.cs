using System.Windows;
using MacroSystem.Dialogs;

namespace MacroSystem
{
    /// <summary>
    /// Moves the cursor to a position on the screen.
    /// </summary>
    public class Cursor : MacroCommand
    {
        public int x;
        public int y;

        public override void Configure()
        {
            MousePos dialog = new MousePos();
            dialog.Owner = Application.Current.MainWindow;
            if (dialog.ShowDialog() == true)
            {
                x = dialog.x;
                y = dialog.y;
            }
        }

        public override void Execute()
        {
            NativeMethods.SetCursorPos(x, y);
        }

        public override string ToString()
        {
            return "Cursor " + x + ", " + y;
        }
    }
}

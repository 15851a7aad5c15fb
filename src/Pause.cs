using System.Threading;
using System.Windows;
using MacroSystem.Dialogs;

namespace MacroSystem
{
    /// <summary>
    /// Waits a time in milliseconds.
    /// </summary>
    public class Pause : MacroCommand
    {
        public int time;

        public override void Configure()
        {
            PauseTime dialog = new PauseTime();
            dialog.Owner = Application.Current.MainWindow;
            int ms;
            // An empty box leaves the time as it was.
            if (dialog.ShowDialog() == true && int.TryParse(dialog.TBtime.Text, out ms))
            {
                time = ms;
            }
        }

        public override void Execute()
        {
            Thread.Sleep(time);
        }

        public override string ToString()
        {
            return "Pause " + time + " ms";
        }
    }
}

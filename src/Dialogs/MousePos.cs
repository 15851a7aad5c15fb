using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Timers;

namespace MacroSystem.Dialogs
{
    /// <summary>
    /// Interaction logic for MousePos.xaml
    /// </summary>
    public partial class MousePos : Window
    {
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, not on the UI thread.
        /// </summary>
        System.Timers.Timer timer;
        public int x;
        public int y;

        public MousePos()
        {
            InitializeComponent();

            timer = new System.Timers.Timer();
            timer.AutoReset = true;
            timer.Elapsed += new ElapsedEventHandler(mouseGetPos);
            // 100 ms gives about ten position updates per second.
            timer.Interval = 100;
            timer.Start();
        }

        private void mouseGetPos(object sender, ElapsedEventArgs e)
        {
            // Invoke marshals the update to the UI thread, because the text boxes may only be
            // touched there.
            TBmouseX.Dispatcher.Invoke(
            new Action(
                   delegate()
                   {
                       NativeMethods.POINT pos;

                       NativeMethods.GetCursorPos(out pos);
                       TBmouseX.Text = pos.X.ToString();
                       x = pos.X;
                       TBmouseY.Text = pos.Y.ToString();
                       y = pos.Y;
                   }));
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopping here also covers Cancel and the close box, so no callback touches the
            // window after it closes.
            timer.Stop();
        }

        private void BNok_Click(object sender, RoutedEventArgs e)
        {
            // Stops first so that x and y keep the last shown position when the caller reads them.
            timer.Stop();
            this.DialogResult = true;
            this.Close();
        }
    }
}

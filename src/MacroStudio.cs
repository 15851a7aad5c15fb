using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Specialized;

namespace MacroSystem
{
    /// <summary>
    /// Interaction logic for MacroStudio.xaml
    /// </summary>
    public partial class MacroStudio : Window
    {
        bool recording = false;
        MacroRecorder recorder;
        Brush defaultColor = new SolidColorBrush(Colors.Black);

        public ObservableCollection<MacroCommand> CommandList
        {
            get { return (ObservableCollection<MacroCommand>)GetValue(CommandListProperty); }
            set { SetValue(CommandListProperty, value); }
        }

        // Using a DependencyProperty as the backing store for CommandList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CommandListProperty =
            DependencyProperty.Register("CommandList", typeof(ObservableCollection<MacroCommand>),
              typeof(MacroStudio), new PropertyMetadata(new ObservableCollection<MacroCommand>()));

        public MacroStudio()
        {
            // Each window gets its own list; the property's default would be shared by all of them.
            CommandList = new ObservableCollection<MacroCommand>();
            InitializeComponent();

            Background = SystemParameters.WindowGlassBrush;
        }

        /// <summary>
        /// Shared by several buttons in the XAML, but it always adds a plain Keypress, whatever the
        /// button's caption.
        /// </summary>
        private void KeypressClick(object sender, RoutedEventArgs e)
        {
            Keypress key = new Keypress();
            key.Configure();
            CommandList.Add(key);
        }

        private void PauseClick(object sender, RoutedEventArgs e)
        {
            Pause pause = new Pause();
            pause.Configure();
            CommandList.Add(pause);
        }

        private void BNDelete_Click(object sender, RoutedEventArgs e)
        {
            // ToList copies the selection first, because removing items from CommandList also
            // changes SelectedItems, and changing it while enumerating it would throw.
            foreach (var item in ICmacroCommandList.SelectedItems.Cast<MacroCommand>().ToList())
            {
                CommandList.Remove(item);
            }
        }

        private void BNmacroRecord_Click(object sender, RoutedEventArgs e)
        {
            if (!recording)
            {
                defaultColor = BNmacroRecord.Foreground;
                BNmacroRecord.Foreground = new SolidColorBrush(Colors.Red);
                TBrecordButtonText.Text = "Stop";
                recording = true;
                recorder = new MacroRecorder();
                // Only Add notifications are mirrored into CommandList. A recorder command that is
                // later removed or replaced stays in the editor list.
                recorder.commands.CollectionChanged +=
                    delegate(object s, NotifyCollectionChangedEventArgs ev)
                    {
                        if (ev.Action == NotifyCollectionChangedAction.Add)
                        {
                            foreach (MacroCommand command in ev.NewItems)
                            {
                                CommandList.Add(command);
                            }
                        }
                    };
                // IsChecked is bool?, so comparing with true turns an unset (null) box into false.
                recorder.Start(CBrecordKeyboard.IsChecked == true, CBrecordKeyboardPauses.IsChecked == true, CBrecordKeyboardPRseperately.IsChecked == true, CBrecordKeyboardRepeats.IsChecked == true);
            }
            else
            {
                BNmacroRecord.Foreground = defaultColor;
                TBrecordButtonText.Text = "Record";
                recording = false;
                recorder.Stop();

            }
        }

        private void BNtest_Click(object sender, RoutedEventArgs e)
        {
            // ToList takes a snapshot, so adding or deleting steps during playback does not change
            // the sequence already being sent.
            MacroTransmitter.SendMacro(CommandList.ToList());
        }

        private void BNmacroRecord_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Toggles the settings popup.
            PUmacroRecordSettings.IsOpen = !PUmacroRecordSettings.IsOpen;
        }

        private void BNnewCursor_Click(object sender, RoutedEventArgs e)
        {
            Cursor cursor = new Cursor();
            cursor.Configure();
            CommandList.Add(cursor);
        }

    }

    public class MacroTransmitter
    {
        /// <summary>
        /// Returns at once. The commands run on a thread-pool task, so Execute is never called on
        /// the UI thread.
        /// </summary>
        public static void SendMacro(List<MacroCommand> commands)
        {
            Task.Factory.StartNew(() => macroSendThread(commands));
        }

        static void macroSendThread(List<MacroCommand> commands)
        {
            // Commands run strictly in list order, one after another, so a Pause delays every step
            // after it.
            foreach (MacroCommand command in commands)
            {
                command.Execute();
            }
        }
    }
}

using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using MacroSystem;
using Xunit;

namespace MacroSystem.Tests
{
    /// <summary>
    /// Playback and recording through stubs/user32.c, which hands the keys that SendInput sends
    /// to the keyboard hook. They share its one cursor and hook, so they run one at a time.
    /// </summary>
    public class MacroTests
    {
        static int marker = 0;

        /// <summary>
        /// Plays the steps as the Test button does and waits until a last Cursor step has run.
        /// </summary>
        static void Play(params MacroCommand[] steps)
        {
            Cursor end = new Cursor { x = -1, y = Interlocked.Increment(ref marker) };
            MacroTransmitter.SendMacro(steps.Concat(new MacroCommand[] { end }).ToList());
            Assert.True(SpinWait.SpinUntil(() => CursorAt() == end.x + "," + end.y, 5000));
        }

        static string CursorAt()
        {
            NativeMethods.POINT pos;
            NativeMethods.GetCursorPos(out pos);
            return pos.X + "," + pos.Y;
        }

        static string Describe(IEnumerable<MacroCommand> commands)
        {
            return string.Join(" ", commands.Select(command => command is Keypress key
                ? (key.press ? "P" : "") + (key.release ? "R" : "") + key.scancode.ToString("X")
                : command.GetType().Name));
        }

        static Keypress Down(ushort scancode) { return new Keypress { scancode = scancode, release = false }; }

        static Keypress Up(ushort scancode) { return new Keypress { scancode = scancode, press = false }; }

        [Fact]
        public void SendMacro_RunsStepsInOrder_AndPauseDelaysWhatFollows()
        {
            MacroRecorder recorder = new MacroRecorder();
            List<string> cursorAtKey = new List<string>();
            Stopwatch watch = Stopwatch.StartNew();
            long keyTime = 0;
            recorder.commands.CollectionChanged += delegate
            {
                cursorAtKey.Add(CursorAt());
                keyTime = watch.ElapsedMilliseconds;
            };
            recorder.Start(true, false, false, false);

            Play(new Cursor { x = 10, y = 20 }, new Keypress { scancode = 0x1E }, new Pause { time = 200 }, new Cursor { x = 30, y = 40 });
            recorder.Stop();

            Assert.Equal("PR1E", Describe(recorder.commands));
            Assert.Equal(new[] { "10,20" }, cursorAtKey);
            Assert.True(watch.ElapsedMilliseconds - keyTime >= 195);
        }

        [Fact]
        public void Record_PlainKeys_SkipsRepeatsAndKeepsExtendedKeys()
        {
            MacroRecorder recorder = new MacroRecorder();
            recorder.Start(true, false, false, false);
            Play(Down(0x1E), Down(0x1E), Up(0x1E), new Keypress { scancode = 0xE04B });
            recorder.Stop();

            Assert.Equal("PR1E PRE04B", Describe(recorder.commands));
        }

        [Fact]
        public void Record_SeparatelyWithRepeats_RecordsEachPressAndRelease()
        {
            MacroRecorder recorder = new MacroRecorder();
            recorder.Start(true, false, true, true);
            Play(Down(0x1E), Down(0x1E), Up(0x1E), new Keypress { scancode = 0xE04B });
            recorder.Stop();

            Assert.Equal("P1E P1E R1E PE04B RE04B", Describe(recorder.commands));
        }

        [Fact]
        public void Record_Pauses_PutsTheTimeBetweenStepsBeforeAllButTheFirst()
        {
            MacroRecorder recorder = new MacroRecorder();
            recorder.Start(true, true, false, false);
            Play(new Keypress { scancode = 0x1E }, new Pause { time = 100 }, new Keypress { scancode = 0x30 });
            recorder.Stop();

            Assert.Equal("PR1E Pause PR30", Describe(recorder.commands));
            Assert.InRange(((Pause)recorder.commands[1]).time, 100, 2000);
        }

        [Fact]
        public void Record_KeyboardOffOrStopped_RecordsNothing()
        {
            MacroRecorder stopped = new MacroRecorder();
            stopped.Start(true, true, true, true);
            stopped.Stop();
            MacroRecorder off = new MacroRecorder();
            off.Start(false, true, true, true);

            Play(new Keypress { scancode = 0x1E });

            Assert.Empty(off.commands);
            Assert.Empty(stopped.commands);
        }
    }
}

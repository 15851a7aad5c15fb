using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace MacroSystem
{
    /// <summary>
    /// Records the keys pressed anywhere as steps, through a low-level keyboard hook.
    /// </summary>
    public class MacroRecorder
    {
        public ObservableCollection<MacroCommand> commands = new ObservableCollection<MacroCommand>();
        bool pauses;
        bool pressReleaseSeparately;
        bool repeats;
        /// <summary>
        /// Kept in a field so that the delegate lives as long as Windows may call it.
        /// </summary>
        NativeMethods.LowLevelKeyboardProc hookProc;
        IntPtr hook;
        HashSet<ushort> held = new HashSet<ushort>();
        bool recorded = false;
        uint lastTime;

        public void Start(bool keyboard, bool pauses, bool pressReleaseSeparately, bool repeats)
        {
            this.pauses = pauses;
            this.pressReleaseSeparately = pressReleaseSeparately;
            this.repeats = repeats;
            if (keyboard)
            {
                hookProc = KeyboardHook;
                hook = NativeMethods.SetWindowsHookExW(NativeMethods.WH_KEYBOARD_LL, hookProc,
                    Marshal.GetHINSTANCE(typeof(MacroRecorder).Module), 0);
            }
        }

        public void Stop()
        {
            NativeMethods.UnhookWindowsHookEx(hook);
            hook = IntPtr.Zero;
        }

        IntPtr KeyboardHook(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // A negative code must be passed on untouched.
            if (nCode >= 0)
            {
                NativeMethods.KBDLLHOOKSTRUCT info = (NativeMethods.KBDLLHOOKSTRUCT)Marshal.PtrToStructure(
                    lParam, typeof(NativeMethods.KBDLLHOOKSTRUCT));
                ushort scancode = (ushort)(info.scanCode | ((info.flags & NativeMethods.LLKHF_EXTENDED) != 0 ? 0xE000u : 0));
                int message = wParam.ToInt32();
                if (message == NativeMethods.WM_KEYUP || message == NativeMethods.WM_SYSKEYUP)
                {
                    held.Remove(scancode);
                    if (pressReleaseSeparately)
                    {
                        Record(new Keypress { scancode = scancode, press = false }, info.time);
                    }
                }
                // Add is false for a key already held, that is, a repeat.
                else if (held.Add(scancode) || repeats)
                {
                    Record(new Keypress { scancode = scancode, release = !pressReleaseSeparately }, info.time);
                }
            }
            return NativeMethods.CallNextHookEx(hook, nCode, wParam, lParam);
        }

        void Record(Keypress key, uint time)
        {
            if (pauses && recorded)
            {
                commands.Add(new Pause { time = (int)(time - lastTime) });
            }
            commands.Add(key);
            recorded = true;
            lastTime = time;
        }
    }
}

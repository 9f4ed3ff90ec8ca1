using AutoHotkey.Interop;
using AHK_Script_Runner.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AHK_Script_Runner {
    class Program {
        static void Main(string[] args) {
            // Relative paths below resolve beside the executable, not the caller's working
            // directory.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            if (!File.Exists("AutoHotkey.dll"))
                File.WriteAllBytes("AutoHotkey.dll", Resources.AutoHotkey);
            if (!File.Exists("AutoHotkey.Interop.dll"))
                File.WriteAllBytes("AutoHotkey.Interop.dll", Resources.AutoHotkey_Interop);

            var delFile = args.Contains("-del");
            if (delFile) {
                var _args = args.ToList();
                _args.Remove("-del");
                args = _args.ToArray();
            }

            // After removing "-del", exactly two arguments must remain: the version flag, then the
            // script path.
            if (args.Length != 2 || !File.Exists(args[1]))
                return;
            var script = File.ReadAllText(args[1]);
            // Optional: attempt to delete the script file if -del was present
            if (delFile) try {
                File.Delete(args[1]);
            } catch { }
            var version = AutoHotKeyVersion.v1;
            if (args[0] == "/v2")
                version = AutoHotKeyVersion.v2;
            var ahk = new AutoHotkeyEngine(version);
            if (version == AutoHotKeyVersion.v1) {
                var lines = script.Split(new[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
                // A line with exactly two colons, as in "^a::Send x", is taken as a hotkey line;
                // if any exist and no line begins with "F24:", a pass-through F24 hotkey is
                // prepended.
                if (lines.Count(_ => _.Count(c => c == ':') == 2) != 0)
                    if (lines.Count(_ => _.ToUpper().StartsWith("F24:")) == 0)
                        script = "F24::Send {F24}" + Environment.NewLine + script;
            }
            ahk.LoadScript(script);
            // Keeps the process and its message loop alive so loaded hotkeys keep working; it
            // never returns on its own.
            Application.Run();
        }
    }
}

// Stand-in for the Windows-only AutoHotkey engine: runs no script, prints the version
// it was made for and the script it is handed.
using System;

namespace AutoHotkey.Interop {
    public enum AutoHotKeyVersion { v1, v2 }

    public class AutoHotkeyEngine {
        readonly AutoHotKeyVersion version;

        public AutoHotkeyEngine(AutoHotKeyVersion version) {
            this.version = version;
        }

        public void LoadScript(string script) {
            Console.Write(version + "\n" + script);
        }
    }
}

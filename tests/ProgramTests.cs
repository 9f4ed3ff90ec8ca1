/*
 * Each test runs the built AHK_Script_Runner.exe under mono with flags and a temporary script,
 * reads exactly as many output characters as expected, and compares them. The engine prints its
 * version and the loaded script, so the output shows what the program handed over. Tests also
 * check whether the script is deleted or AutoHotkey.dll appears.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class ProgramTests {
    static readonly string Dir = AppContext.BaseDirectory + "../../../../src/bin/Debug/net48/";

    static Process Start(params string[] args) =>
        Process.Start(new ProcessStartInfo("mono", args.Prepend(Dir + "AHK_Script_Runner.exe")) { RedirectStandardOutput = true });

    static string AssertHanded(string text, string expected, params string[] flags) {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        using var program = Start(flags.Append(path).ToArray());
        // Reading only expected.Length characters avoids waiting for the program to exit; it is
        // killed afterwards. Shorter output makes read.Result smaller, so the comparison fails.
        var buffer = new char[expected.Length];
        var read = program.StandardOutput.ReadBlockAsync(buffer, 0, buffer.Length);
        Assert.True(read.Wait(60000));
        program.Kill();
        Assert.Equal(expected, new string(buffer, 0, read.Result));
        return path;
    }

    [Fact]
    public void DelV2HandsScriptOverAndDeletesIt() {
        Assert.False(File.Exists(AssertHanded("MsgBox 2\n", "v2\nMsgBox 2\n", "-del", "/v2")));
    }

    [Fact]
    public void V1WritesEngineDllAndKeepsScript() {
        // Deleting first means the DLL's presence afterwards proves this run wrote it.
        File.Delete(Dir + "AutoHotkey.dll");
        Assert.True(File.Exists(AssertHanded("MsgBox hi\n", "v1\nMsgBox hi\n", "/v1")));
        Assert.True(File.Exists(Dir + "AutoHotkey.dll"));
    }

    [Fact]
    public void V1HotkeyScriptGetsOneF24Line() {
        var handed = "v1\nF24::Send {F24}\n^a::Send x\n";
        AssertHanded("^a::Send x\n", handed, "/v1");
        // Dropping the three-character "v1\n" prefix gives a script that already has the F24 line;
        // the output must still hold it once.
        AssertHanded(handed.Substring(3), handed, "/v1");
    }

    [Fact]
    public void MissingScriptEndsQuietly() {
        using var program = Start("/v1", "/no/such.ahk");
        Assert.True(program.WaitForExit(60000));
        Assert.Equal("", program.StandardOutput.ReadToEnd());
        Assert.Equal(0, program.ExitCode);
    }
}

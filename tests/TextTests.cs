/*
 * Checks the text sink by pointing the static LogPath into a fresh temporary folder in each test
 * and then reading the file back. Info and debug entries are told apart by their "info at" and
 * "debug at" markers.
 */
using System;
using System.IO;
using Xunit;

public class TextTests
{
    [Fact]
    public void LogErrorTxtAppendsTheException()
    {
        CatchThatException.LogPath = Path.Combine(Thrown.NewFolder(), "log.txt");
        Exception ex = Thrown.Caught("disk full", "Drive", "C");

        Assert.Equal(0, CatchThatException.LogErrorTxt(ex));

        string log = File.ReadAllText(CatchThatException.LogPath);
        Assert.Contains("disk full", log);
        Assert.Contains(ex.Source, log);
        Assert.Contains(ex.StackTrace, log);
        Assert.Contains(ex.TargetSite.ToString(), log);
        Assert.Contains("Key:Drive", log);
        Assert.Contains("Value:C", log);
    }

    [Fact]
    public void LogErrorTxtInAMissingFolderReturns100()
    {
        // Only the parent folder exists, not "missing", so the write is expected to fail and
        // return -100 rather than throw.
        CatchThatException.LogPath = Path.Combine(Thrown.NewFolder(), "missing", "log.txt");

        Assert.Equal(-100, CatchThatException.LogErrorTxt(Thrown.Caught("disk full")));
    }

    [Fact]
    public void InfoAndDebugTextAreWrittenOnlyWhileOn()
    {
        CatchThatException.LogPath = Path.Combine(Thrown.NewFolder(), "log.txt");
        CatchThatException.Infoon = false;
        CatchThatException.Debugon = false;
        CatchThatException.Infotext("started");
        CatchThatException.Debugtext("step 1");
        // With both flags off nothing is written, so the file is never even created.
        Assert.False(File.Exists(CatchThatException.LogPath));

        CatchThatException.Infoon = true;
        CatchThatException.Infotext("started");
        // Turning on info alone must not add a debug entry.
        Assert.DoesNotContain("debug at", File.ReadAllText(CatchThatException.LogPath));

        CatchThatException.Debugon = true;
        CatchThatException.Debugtext("step 1");
        // Both entries go to the same file, so the earlier info text is still present after the
        // debug write.
        string log = File.ReadAllText(CatchThatException.LogPath);
        Assert.Contains("info at", log);
        Assert.Contains("started", log);
        Assert.Contains("debug at", log);
        Assert.Contains("step 1", log);
    }
}

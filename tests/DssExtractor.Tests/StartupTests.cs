/*
 * Tests drive the real MainForm through AppHarness to check what it does at start-up and when it
 * reads its configuration. Each test writes a configuration and lays out folders under the harness
 * root. It then either starts the form and pumps until a log line or state appears, or builds the
 * form directly and reads its private fields by name. Logs and recorded dialog texts are what the
 * tests check.
 */
using System.IO;
using Xunit;
using static AppHarness;

public class StartupTests
{
    [Fact]
    public void FileWaitingInHoldingFolderIsTransportedAtStart()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig();
            // Only the OlympusA destination exists, and the FolderA job must reach it from Start
            // alone, with no menu or timer action.
            Directory.CreateDirectory(app.Root + "Dest/OlympusA");
            MakeFile(app.Root + "DownloadTmp/Olympus/FolderA/job1.dss");
            app.Start();
            PumpUntil(() => SystemLog.Contains("jobs transported"));
            Assert.True(File.Exists(app.Root + "Dest/OlympusA/job1.dss"));
            // The source is gone afterwards, so a transport moves the file rather than copying it.
            Assert.False(File.Exists(app.Root + "DownloadTmp/Olympus/FolderA/job1.dss"));
            Assert.Contains("job1.dss transported to " + app.Root + "Dest/OlympusA/", SystemLog);
        }
    }
}

public class ConfigurationTests
{
    [Fact]
    public void ReadConfigurationNormalisesValuesAndCreatesOnlyTheBackupTreeAtStart()
    {
        using (AppHarness app = new AppHarness())
        {
            // Every value is out of range or badly formed: FileLife 100 reads back as 21, the
            // non-numeric DriveWaitDelay and RetryInterval 61 both become 0, TRUE is lowered to
            // true and maybe becomes false.
            app.WriteConfig("CommonSettings/FileLife=100", "CommonSettings/DriveWaitDelay=abc", "CommonSettings/RetryInterval=61",
                "CommonSettings/PlayPrompts=TRUE", "CommonSettings/Query=maybe", "CommonSettings/BackupFld=");
            try
            {
                DssExtractor.MainForm form = app.Form = new DssExtractor.MainForm();
                Assert.Equal("21", Get<string>(form, "FileLife"));
                Assert.Equal("0", Get<string>(form, "DriveWaitDelay"));
                Assert.Equal("0", Get<string>(form, "RetryInterval"));
                Assert.Equal("true", Get<string>(form, "PlayPrompts"));
                Assert.Equal("false", Get<string>(form, "Query"));
                // With BackupFld empty, the backup tree is made under the application path, while
                // no destination folder is created and no dialog is raised.
                Assert.True(Directory.Exists(AppPath("Backup/Olympus/FolderG")));
                Assert.False(Directory.Exists(app.Root + "Dest"));
                Assert.Empty(app.Dialogs);
            }
            finally
            {
                // Backup sits under the application path rather than the harness root, so it is
                // removed here even when an assertion fails.
                Directory.Delete(AppPath("Backup"), true);
            }
        }
    }

    [Fact]
    public void UnreadableConfigurationKeepsEarlierValues()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig("CommonSettings/Query=true", "CommonSettings/DriveWaitDelay=30");
            DssExtractor.MainForm form = app.Form = new DssExtractor.MainForm();
            // Truncated XML is written after the constructor has read a good file, so the second
            // read must keep the earlier values and raise exactly one error dialog.
            File.WriteAllText(AppPath("Config.xml"), "<ConfigData><CommonSettings><Query>false");
            Call(form, "ReadConfiguration");
            Assert.Equal("true", Get<string>(form, "Query"));
            Assert.Equal("30", Get<string>(form, "DriveWaitDelay"));
            Assert.Single(app.Dialogs, text => text.StartsWith("DssExtractorPro Configuration Error"));
        }
    }

    [Fact]
    public void UnreadableAlternatePathsLogsAndCloses()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig();
            File.WriteAllText(AppPath("AlternatePaths.xml"), "<NewDataSet><AlternatePaths>");
            DssExtractor.MainForm form = app.Start();
            PumpUntil(() => form.IsDisposed || !form.Visible);
            // The broken alternate-paths file must set loadError, reach both logs, and close or
            // hide the form.
            Assert.True(Get<bool>(form, "loadError"));
            Assert.Contains("Error reading AlternatePaths file - closing application!", SystemLog);
            Assert.Contains("Error reading AlternatePaths file - closing application!", ErrorLog);
        }
    }
}

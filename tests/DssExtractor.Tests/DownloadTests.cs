/*
 * End-to-end download tests. A recorder is simulated by moving a prepared folder into the folder
 * the stub detector watches; the test pumps until the program logs that jobs were transported,
 * then checks the backup, the destinations and what is left on the recorder. The last test calls
 * the private MoveOlympus directly, so its effects are checked synchronously, without the
 * detector.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DssExtractor;
using Xunit;
using static AppHarness;

public class DownloadTests
{
    /// <summary>
    /// "Connects" a recorder: its folder is moved into the folder the drive detector watches.
    /// </summary>
    static string Connect(AppHarness app, string name, params string[] files)
    {
        // Files are built outside the watched folder and moved in with one move. The detector
        // polls once a second, so building the folder in place could let it fire on a half-filled
        // recorder.
        string recorder = app.Root + name;
        foreach (string file in files)
            MakeFile(recorder + "/" + file, Path.GetFileName(file).StartsWith("small") ? 100 : 4096);
        Directory.Move(recorder, app.Root + "drives/" + name);
        // The detector reports the drive with a trailing backslash, so callers compare against
        // TrimEnd('/') + "\\".
        return app.Root + "drives/" + name + "/";
    }

    [Fact]
    public void ArrivedRecorderIsDownloadedBackedUpAndTransported()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig("CommonSettings/PlayPrompts=true");
            string prompts = AppPath("Prompts");
            try
            {
                Directory.CreateDirectory(prompts);
                // The prompt sounds are copied next to the program so that PlayPrompts=true logs
                // no missing "Prompt file" error; the folder is deleted in finally because it
                // lives in the shared startup folder, not in Root.
                foreach (string wav in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Prompts")))
                    File.Copy(wav, Path.Combine(prompts, Path.GetFileName(wav)), true);
                app.Start();
                // DSS_FLDA maps to FolderA and Recorder/Folder_B to FolderB; notes.txt is no job,
                // so two jobs are counted and only notes.txt stays on the drive.
                string drive = Connect(app, "rec1", "DSS_FLDA/job1.dss", "DSS_FLDA/notes.txt", "Recorder/Folder_B/job2.wav");
                PumpUntil(() => SystemLog.Contains("jobs transported"), 120);
                Assert.Contains("2 jobs downloaded from " + drive.TrimEnd('/') + "\\", SystemLog);
                Assert.True(File.Exists(app.Root + "Backup/Olympus/FolderA/job1.dss"));
                Assert.True(File.Exists(app.Root + "Backup/Olympus/FolderB/job2.wav"));
                Assert.Equal(new[] { "notes.txt" }, Directory.GetFiles(drive, "*", SearchOption.AllDirectories).Select(Path.GetFileName));
                Assert.True(File.Exists(app.Root + "Dest/OlympusA/job1.dss"));
                Assert.True(File.Exists(app.Root + "Dest/OlympusB/job2.wav"));
                Assert.DoesNotContain("Prompt file", ErrorLog);
            }
            finally
            {
                Directory.Delete(prompts, true);
            }
        }
    }

    [Fact]
    public void DownloadRenamesTakenBackupNamesWritesSubjectAndDropsSmallJobs()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig("CommonSettings/PromptForSubject=true", "CommonSettings/SubjectFieldName=Case");
            // Only a form with a text box that has no DialogResult yet is answered; setting
            // DialogResult closes the modal form, and the check stops it being answered again
            // while it closes. Jobs whose title starts with "job" get CASE-42, any other form an
            // empty subject.
            app.Answer = form =>
            {
                TextBox box = form.Controls.OfType<TextBox>().FirstOrDefault();
                if (box == null || form.DialogResult != DialogResult.None)
                    return false;
                Assert.Equal("Case", form.Controls.OfType<Label>().Single().Text);
                box.Text = form.Text.StartsWith("job") ? "CASE-42" : "";
                form.DialogResult = DialogResult.OK;
                return true;
            };
            app.Start();
            // A 10-byte file already holding the backup name forces the new copy to job+1.dss and
            // must stay untouched.
            MakeFile(app.Root + "Backup/Olympus/FolderA/job.dss", 10);
            Connect(app, "rec2", "DSS_FLDA/job.dss", "DSS_FLDB/small.dss", "Recorder/Folder_C/job.mp3");
            PumpUntil(() => SystemLog.Contains("jobs transported"), 120);
            byte[] backup = File.ReadAllBytes(app.Root + "Backup/Olympus/FolderA/job+1.dss");
            Assert.Equal("CASE-42", Encoding.ASCII.GetString(backup, 798, 7));
            Assert.Equal(10, new FileInfo(app.Root + "Backup/Olympus/FolderA/job.dss").Length);
            // The destination .mp3 still holds only its 4096 'x' bytes.
            Assert.Equal(new string('x', 4096), File.ReadAllText(app.Root + "Dest/OlympusC/job.mp3"));
            Assert.True(File.Exists(app.Root + "Dest/OlympusA/job+1.dss"));
            Assert.Contains("small.dss is less than 2049 bytes and was deleted", SystemLog);
            Assert.False(File.Exists(app.Root + "Dest/OlympusB/small.dss"));
            Assert.Empty(Directory.GetFiles(app.Root + "DownloadTmp", "*", SearchOption.AllDirectories));
        }
    }

    [Fact]
    public void MissingBackupFolderDownloadsNothingFromThatFolder()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig();
            MainForm form = app.Start();
            // Waits for the three startup dialogs this config causes to be closed before going on.
            PumpUntil(() => app.Dialogs.Count == 3);
            string drive = app.Root + "rec3/";
            MakeFile(drive + "DSS_FLDC/keep.dss");
            MakeFile(drive + "DSS_FLDD/take.dss");
            // Removes the FolderC backup folder that startup left under Root, so the C job must
            // stay on the drive while the D job is moved.
            Directory.Delete(app.Root + "Backup/Olympus/FolderC");
            Call(form, "MoveOlympus", drive);
            Assert.True(File.Exists(drive + "DSS_FLDC/keep.dss"));
            Assert.False(File.Exists(drive + "DSS_FLDD/take.dss"));
            Assert.Contains("Unable To Download - Backup FolderC Not Found!", ErrorLog);
            Assert.Contains(app.Dialogs, text => text.Contains("Backup FolderC Was Not Found"));
        }
    }
}

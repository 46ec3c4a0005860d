/*
 * Tests move jobs out of the DownloadTmp holding folders into destination folders under the
 * harness root. Files are planted, then the form is started or TransportJobs is invoked by name.
 * Modal dialogs are answered through app.Answer, a callback that gets each shown form and returns
 * whether it handled it. Results are checked through file existence, log text and the RetryTimer
 * state.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DssExtractor;
using Xunit;
using static AppHarness;

public class TransportTests
{
    [Fact]
    public void HoldingFoldersGoToTheirDestinationsWithPrefixAndRenaming()
    {
        using (AppHarness app = new AppHarness())
        {
            // With prefix AB, every transported file gains an AB- prefix. The existing AB-job.dss
            // in Grundig forces the new job to AB-job+1.dss and leaves the earlier file's text
            // unchanged.
            app.WriteConfig("CommonSettings/FileNamePrefix=AB");
            foreach (string dest in new[] { "UserSelect", "Grundig", "OlympusC", "Philips" })
                Directory.CreateDirectory(app.Root + "Dest/" + dest);
            File.WriteAllText(app.Root + "Dest/Grundig/AB-job.dss", "earlier");
            MakeFile(app.Root + "DownloadTmp/UserSelect/pick.mp3");
            MakeFile(app.Root + "DownloadTmp/Grundig/job.dss");
            // Olympus holding folders are split by letter, so FolderC maps to the OlympusC
            // destination.
            MakeFile(app.Root + "DownloadTmp/Olympus/FolderC/c.ds2");
            MakeFile(app.Root + "DownloadTmp/Philips/p.wav");
            app.Start();
            PumpUntil(() => SystemLog.Contains("jobs transported"));
            Assert.Contains("4 jobs transported", SystemLog);
            Assert.True(File.Exists(app.Root + "Dest/UserSelect/AB-pick.mp3"));
            Assert.True(File.Exists(app.Root + "Dest/Grundig/AB-job+1.dss"));
            Assert.Equal("earlier", File.ReadAllText(app.Root + "Dest/Grundig/AB-job.dss"));
            Assert.True(File.Exists(app.Root + "Dest/OlympusC/AB-c.ds2"));
            Assert.True(File.Exists(app.Root + "Dest/Philips/AB-p.wav"));
            // All four holding folders, UserSelect included, must be empty afterwards.
            Assert.Empty(Directory.GetFiles(app.Root + "DownloadTmp", "*", SearchOption.AllDirectories));
        }
    }

    /// <summary>
    /// Returns false, leaving the form alone, for anything that is not a QueryForm, already has a
    /// result, or has no query names loaded yet. Otherwise it selects the item at index and sets
    /// DialogResult, which closes a modal form with that result.
    /// </summary>
    static bool AnswerQuery(Form form, int index, DialogResult result)
    {
        if (!(form is QueryForm query) || query.DialogResult != DialogResult.None || query.cbQueryName.Items.Count == 0)
            return false;
        query.cbQueryName.SelectedIndex = index;
        query.DialogResult = result;
        return true;
    }

    [Fact]
    public void QueryMenuTurnsOnTheDialogAndItsAnswersChooseTheQueryFolder()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig();
            MainForm form = app.Start();
            // Three dialogs are recorded at start before the menu is touched.
            PumpUntil(() => app.Dialogs.Count == 3);
            ToolStripMenuItem queryItem = Get<ToolStripMenuItem>(form, "tsmiQuery");
            // One click turns Query on in both the setting and the menu check mark.
            queryItem.PerformClick();
            Assert.Equal("true", Get<string>(form, "Query"));
            Assert.True(queryItem.Checked);

            Directory.CreateDirectory(app.Root + "Query1");
            Directory.CreateDirectory(app.Root + "Query2");
            MakeFile(app.Root + "DownloadTmp/Olympus/FolderA/a1.dss");
            MakeFile(app.Root + "DownloadTmp/Olympus/FolderA/a2.dss");
            MakeFile(app.Root + "DownloadTmp/Olympus/FolderB/b1.dss");
            int asked = 0;
            // C# evaluates arguments left to right, so the first dialog gets index 1 with OK
            // before asked is incremented, and the second gets index 0 with Yes. Three files but
            // only two dialogs means Yes must cover the rest: one file lands in Query2 and two in
            // Query1.
            app.Answer = f => f is QueryForm && AnswerQuery(f, asked == 0 ? 1 : 0, asked++ == 0 ? DialogResult.OK : DialogResult.Yes);
            Call(form, "TransportJobs");
            Assert.Equal(2, asked);
            Assert.Single(Directory.GetFiles(app.Root + "Query2"));
            Assert.Equal(2, Directory.GetFiles(app.Root + "Query1").Length);

            MakeFile(app.Root + "DownloadTmp/Olympus/FolderA/a3.dss");
            MakeFile(app.Root + "DownloadTmp/Olympus/FolderB/b2.dss");
            // Cancel must leave both new files in the holding folders and must not arm the retry
            // timer.
            app.Answer = f => AnswerQuery(f, 0, DialogResult.Cancel);
            Call(form, "TransportJobs");
            Assert.True(File.Exists(app.Root + "DownloadTmp/Olympus/FolderA/a3.dss"));
            Assert.True(File.Exists(app.Root + "DownloadTmp/Olympus/FolderB/b2.dss"));
            Assert.False(((System.Windows.Forms.Timer)Get<object>(form, "RetryTimer")).Enabled);
        }
    }

    [Fact]
    public void MissingDestinationArmsRetryTimerWhoseTickTransports()
    {
        using (AppHarness app = new AppHarness())
        {
            // RetryInterval is read as minutes: 2 becomes 2 × 60000 = 120000 ms on the timer.
            app.WriteConfig("CommonSettings/RetryInterval=2");
            MakeFile(app.Root + "DownloadTmp/Olympus/FolderD/d.dss");
            MainForm form = app.Start();
            System.Windows.Forms.Timer retry = Get<System.Windows.Forms.Timer>(form, "RetryTimer");
            PumpUntil(() => retry.Enabled);
            Assert.Equal(120000, retry.Interval);
            Assert.Contains("Olympus Destination FolderD Not Found!", ErrorLog);
            Assert.True(File.Exists(app.Root + "DownloadTmp/Olympus/FolderD/d.dss"));

            Directory.CreateDirectory(app.Root + "Dest/OlympusD");
            // Once the destination exists, the interval is cut so the next tick comes quickly.
            // That tick must transport the file and then disable the timer.
            retry.Interval = 100;
            PumpUntil(() => File.Exists(app.Root + "Dest/OlympusD/d.dss"));
            PumpUntil(() => !Get<bool>(form, "Transporting"));
            Assert.False(retry.Enabled);
        }
    }

    /// <summary>
    /// Flattens a control tree depth-first, each child followed by its own descendants, so controls
    /// nested inside the open-file dialog can be found.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));

    [Fact]
    public void ManualDownloadTransportsPickedFilesToUserSelectDestination()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig();
            Directory.CreateDirectory(app.Root + "Dest/UserSelect");
            string picked = MakeFile(app.Root + "picked/one.mp3");
            MakeFile(app.Root + "picked/two.wav");
            MainForm form = app.Start();
            PumpUntil(() => app.Dialogs.Count == 3);
            int step = 0;
            app.Answer = open =>
            {
                Control[] controls = Descendants(open).ToArray();
                // Only the file dialog shows a File name: label. The cap of 30 ends handling if
                // the dialog keeps reappearing.
                if (!controls.OfType<Label>().Any(label => label.Text == "File name:") || ++step > 30)
                    return false;
                if (step <= 2)
                {
                    // First the folder, then the two files in it, as a user types them.
                    ComboBox name = controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text != "Audio files");
                    name.Text = step == 1 ? app.Root + "picked" : "\"one.mp3\" \"two.wav\"";
                    controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                }
                // Later calls report the dialog as handled without acting on it.
                return true;
            };
            Get<ToolStripMenuItem>(form, "tsmiManualDownload").PerformClick();
            Assert.True(File.Exists(app.Root + "Dest/UserSelect/one.mp3"));
            Assert.True(File.Exists(app.Root + "Dest/UserSelect/two.wav"));
            // The picked source file stays in place, so a manual download copies rather than
            // moves.
            Assert.True(File.Exists(picked));
        }
    }
}

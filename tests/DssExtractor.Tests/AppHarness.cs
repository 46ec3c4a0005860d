/*
 * Runs the real main window in the test process against files kept in the program's startup
 * folder, which every harness shares; that is why tests are not run in parallel. Each test builds
 * a harness, writes the config, optionally sets Answer, then calls Start, and uses Pump or
 * PumpUntil to let the window work. The closer timer fires only while messages are being pumped.
 * That happens during Pump, PumpUntil and the loop of any modal dialog, so a dialog shown with
 * ShowDialog is still found and closed. Dispose undoes the environment variable, the
 * startup-folder files and Root, in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DssExtractor;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs DssExtractor's main window in the test process. The program keeps its files in its
/// startup folder (under the test host, the host's folder); the harness moves the download and
/// upload folders into a fresh temporary folder with AlternatePaths.xml, writes Config.xml, and
/// closes every dialog the program opens, recording its text, unless a test answers it.
/// </summary>
public class AppHarness : IDisposable
{
    public static readonly string AppDir = Application.StartupPath;
    /// <summary>
    /// One GUID-named folder per harness keeps runs apart; the trailing slash lets paths be built
    /// by plain concatenation.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), "dss-" + Guid.NewGuid().ToString("N")) + "/";
    public readonly List<string> Dialogs = new List<string>();
    /// <summary>
    /// The default false means every visible dialog is recorded and closed; a test returns true for
    /// a form it handles itself, and the harness then leaves that form open.
    /// </summary>
    public Func<Form, bool> Answer = form => false;
    public MainForm Form;
    readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };

    public AppHarness()
    {
        Directory.CreateDirectory(Root);
        // Clears files a previous run may have left in the shared startup folder; File.Delete does
        // nothing for a file that is not there.
        foreach (string name in new[] { "Config.xml", "AlternatePaths.xml", "System.log", "Error.log", "Reg.dat" })
            File.Delete(AppPath(name));
        File.WriteAllText(AppPath("AlternatePaths.xml"), "<NewDataSet><AlternatePaths><DownloadTmp>" + Root + "DownloadTmp/</DownloadTmp>" +
            "<HttpUploadFldr>" + Root + "HttpUpload/</HttpUploadFldr><AltHttpUploadFldr>" + Root + "AltHttpUpload/</AltHttpUploadFldr>" +
            "<FtpUploadFldr>" + Root + "FtpUpload/</FtpUploadFldr><EmailUploadFldr>" + Root + "EmailUpload/</EmailUploadFldr></AlternatePaths></NewDataSet>");
        // Must be set before Start, since the stub detector reads the variable when MainForm
        // creates it; the folder is created empty so no existing subfolder counts as a drive.
        Environment.SetEnvironmentVariable("RECORDER_DRIVES", Root + "drives");
        Directory.CreateDirectory(Root + "drives");
        closer.Tick += delegate { CloseDialogs(); };
        closer.Start();
    }

    public static string AppPath(string name) => Path.Combine(AppDir, name);

    /// <summary>
    /// Writes Config.xml: destinations under Root/Dest, backup under Root, two queries; each
    /// override is "Section/Setting=value".
    /// </summary>
    public void WriteConfig(params string[] overrides)
    {
        // OlympusSettings gets one entry per letter, e.g. OlympusDestFldC = Root +
        // "Dest/OlympusC/".
        var sections = new Dictionary<string, Dictionary<string, string>>
        {
            ["CommonSettings"] = new Dictionary<string, string> { ["DriveWaitDelay"] = "0", ["PlayPrompts"] = "false", ["Query"] = "false",
                ["BackupFld"] = Root, ["NoSafeRemoval"] = "true", ["RetryInterval"] = "0", ["PromptForSubject"] = "false", ["FileNamePrefix"] = "" },
            ["GrundigSettings"] = new Dictionary<string, string> { ["GrundigDestFld"] = Root + "Dest/Grundig/" },
            ["OlympusSettings"] = "ABCDEFG".ToDictionary(c => "OlympusDestFld" + c, c => Root + "Dest/Olympus" + c + "/"),
            ["PhilipsSettings"] = new Dictionary<string, string> { ["PhilipsDestFld"] = Root + "Dest/Philips/" },
            ["UserSelectSettings"] = new Dictionary<string, string> { ["UserSelectDestFld"] = Root + "Dest/UserSelect/" },
            ["QuerySettings"] = new Dictionary<string, string> { ["QueryName1"] = "First", ["QueryPath1"] = Root + "Query1/",
                ["QueryName2"] = "Second", ["QueryPath2"] = Root + "Query2/" },
        };
        foreach (string item in overrides)
        {
            // The count of 3 leaves any later '/' or '=' in the value:
            // "CommonSettings/BackupFld=/tmp/x/" gives "CommonSettings", "BackupFld", "/tmp/x/".
            // An unknown section is added, and a repeated setting replaces the default.
            string[] parts = item.Split(new[] { '/', '=' }, 3);
            if (!sections.ContainsKey(parts[0]))
                sections[parts[0]] = new Dictionary<string, string>();
            sections[parts[0]][parts[1]] = parts[2];
        }
        StringBuilder xml = new StringBuilder("<ConfigData>");
        foreach (var section in sections)
        {
            xml.Append("<" + section.Key + ">");
            foreach (var setting in section.Value)
                xml.Append("<" + setting.Key + ">" + System.Security.SecurityElement.Escape(setting.Value) + "</" + setting.Key + ">");
            xml.Append("</" + section.Key + ">");
        }
        File.WriteAllText(AppPath("Config.xml"), xml.Append("</ConfigData>").ToString());
    }

    /// <summary>
    /// Creates the main window and shows it, as Program.Main does.
    /// </summary>
    public MainForm Start()
    {
        Form = new MainForm();
        Form.Show();
        return Form;
    }

    public static void Pump(int milliseconds)
    {
        // Blocks the test thread while still dispatching messages, so timers, the drive detector
        // and dialogs keep running.
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Lets the window run until the condition holds; fails after the timeout.
    /// </summary>
    public static void PumpUntil(Func<bool> condition, int timeoutSeconds = 60)
    {
        DateTime end = DateTime.Now.AddSeconds(timeoutSeconds);
        // A condition already true returns at once without pumping.
        while (!condition())
        {
            if (DateTime.Now > end)
                throw new TimeoutException("condition not met in " + timeoutSeconds + " s");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    void CloseDialogs()
    {
        // The list is copied because closing a form changes Application.OpenForms during the loop.
        foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
        {
            if (open is MainForm || !open.Visible || Answer(open))
                continue;
            Dialogs.Add(open.Text + ": " + DialogText(open));
            open.Close();
        }
    }

    static string DialogText(Form form)
    {
        // A form with a private msgbox_text field gives that text, a MessageForm gives its
        // msgText, and any other form gives the texts of its top-level controls joined by spaces.
        FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        if (field != null)
            return (string)field.GetValue(form);
        return form is MessageForm message ? message.msgText : string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text));
    }

    /// <summary>
    /// A missing member name makes GetField return null, so these throw NullReferenceException
    /// rather than a descriptive error.
    /// </summary>
    public static T Get<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);

    public static void Set(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);

    public static object Call(object target, string name, params object[] args) =>
        target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);

    /// <summary>
    /// An absent log reads as empty, so a Contains assertion fails instead of throwing.
    /// </summary>
    public static string SystemLog => File.Exists(AppPath("System.log")) ? File.ReadAllText(AppPath("System.log")) : "";
    public static string ErrorLog => File.Exists(AppPath("Error.log")) ? File.ReadAllText(AppPath("Error.log")) : "";

    /// <summary>
    /// Writes a file of the given size (the transport deletes files under 2049 bytes).
    /// </summary>
    public static string MakeFile(string path, int size = 4096)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, Enumerable.Repeat((byte)'x', size).ToArray());
        return path;
    }

    public void Dispose()
    {
        if (Form != null)
        {
            // The form is closed before the timer is disposed, and DoEvents then lets pending
            // close messages run before the files under it are deleted.
            Form.Close();
            Form.Dispose();
        }
        closer.Dispose();
        Application.DoEvents();
        Environment.SetEnvironmentVariable("RECORDER_DRIVES", null);
        foreach (string name in new[] { "Config.xml", "AlternatePaths.xml", "System.log", "Error.log", "Reg.dat" })
            File.Delete(AppPath(name));
        Directory.Delete(Root, true);
    }
}

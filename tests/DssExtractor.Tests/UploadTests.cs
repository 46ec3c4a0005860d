/*
 * Tests send files from the HttpUpload, AltHttpUpload, EmailUpload and FtpUpload folders, each
 * against a local test server that records what it receives. After start, WaitForUploads pumps
 * until every busy flag is clear and the status label reads Running. Then the server transcript,
 * the source file and the logs are checked. A sent file is deleted, and a failed one stays.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DssExtractor;
using SocketTools;
using Xunit;
using static AppHarness;

public class UploadTests
{
    /// <summary>
    /// Passwords go into the configuration encrypted, and the PASS check shows the server receives
    /// them in plain text.
    /// </summary>
    static string Encrypted(string password) => Crypto.EncDec.Encrypt(password, "ENCRYPTION_KEY_PLACEHOLDER");

    /// <summary>
    /// Starts the program with its network components initialized, as a valid runtime key would.
    /// </summary>
    static MainForm StartInitialized(AppHarness app)
    {
        // The form is built without Start so the HTTP, SMTP and mail components are initialized
        // before Show. Tests that use app.Start instead get not-initialized errors for HTTP and
        // SMTP.
        app.Form = new MainForm();
        foreach (string component in new[] { "httpClient", "smtpClient", "mailMessage" })
            Get<SocketComponent>(app.Form, component).InitializeForTests();
        app.Form.Show();
        return app.Form;
    }

    static void WaitForUploads(MainForm form) =>
        PumpUntil(() => !Get<bool>(form, "Transporting") && !Get<bool>(form, "Uploading") && !Get<bool>(form, "AltUploading")
            && !Get<bool>(form, "Emailing") && !Get<bool>(form, "Ftping") && Get<ToolStripStatusLabel>(form, "tsLabel1").Text == "Running");

    [Fact]
    public void HttpUploadPostsFileUnderFieldNameWithCredentials()
    {
        using (AppHarness app = new AppHarness())
        using (HttpServer server = new HttpServer())
        {
            app.WriteConfig("HttpUpload/HostName=127.0.0.1", "HttpUpload/Port=" + server.Port, "HttpUpload/UploadPath=/upload",
                "HttpUpload/FieldName=audio", "HttpUpload/LoginName=user", "HttpUpload/LoginPW=" + Encrypted("secret"));
            string file = MakeFile(app.Root + "HttpUpload/up.dss");
            MainForm form = StartInitialized(app);
            WaitForUploads(form);
            Assert.Contains("POST /upload HTTP/1.1", server.Text);
            // The Basic credential is the Base64 of the login name and the decrypted password
            // joined by a colon.
            Assert.Contains("Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:secret")), server.Text);
            // The file goes as a multipart part named by FieldName and carries its own file name.
            Assert.Contains("name=audio; filename=up.dss", server.Text);
            Assert.Contains(new string('x', 4096), server.Text);
            Assert.False(File.Exists(file));
            // The log line joins host, port and upload path into the target URL.
            Assert.Contains("up.dss sent to http://127.0.0.1:" + server.Port + "/upload", SystemLog);
        }
    }

    [Fact]
    public void EmailSendsEachFileAsAttachment()
    {
        using (AppHarness app = new AppHarness())
        using (SmtpServer server = new SmtpServer())
        {
            // SSL is off so the plain local SMTP server can read the session.
            app.WriteConfig("EmailSettings/EmailFrom=office@example.test", "EmailSettings/EmailTo=typist@example.test",
                "EmailSettings/SmtpAddress=127.0.0.1", "EmailSettings/SmtpPort=" + server.Port, "EmailSettings/SmtpRequireSsl=false");
            string file = MakeFile(app.Root + "EmailUpload/mail.wav");
            MainForm form = StartInitialized(app);
            WaitForUploads(form);
            Assert.Contains("MAIL FROM:<office@example.test>", server.Text);
            Assert.Contains("RCPT TO:<typist@example.test>", server.Text);
            // Each file is sent as its own message, with the file name as the subject.
            Assert.Contains("Subject: mail.wav", server.Text);
            Assert.Contains("filename=mail.wav", server.Text);
            Assert.False(File.Exists(file));
            Assert.Contains("mail.wav sent to typist@example.test", SystemLog);
        }
    }

    [Fact]
    public void FtpUploadStoresFileOnServer()
    {
        using (AppHarness app = new AppHarness())
        using (FtpServer server = new FtpServer())
        {
            app.WriteConfig("FtpSettings/FtpServerAddress=127.0.0.1", "FtpSettings/FtpServerPort=" + server.Port,
                "FtpSettings/FtpUserID=typist", "FtpSettings/FtpUserPW=" + Encrypted("ftp-secret"), "FtpSettings/FtpUseSsl=false");
            string file = MakeFile(app.Root + "FtpUpload/ftp.ds2", 3000);
            // FTP works through app.Start without the initialization step that HTTP and SMTP need.
            MainForm form = app.Start();
            WaitForUploads(form);
            Assert.Contains("USER typist", server.Text);
            Assert.Contains("PASS ftp-secret", server.Text);
            // Stored holds the received bytes by file name, and its length of 3000 matches the
            // size given to MakeFile.
            Assert.Equal(3000, server.Stored["ftp.ds2"].Length);
            Assert.False(File.Exists(file));
        }
    }

    [Fact]
    public void FailedUploadsKeepTheirFilesLogAndClearTheFlags()
    {
        using (AppHarness app = new AppHarness())
        {
            // HTTP and SMTP point at port 1 and FTP at a closed port, so no upload can succeed.
            app.WriteConfig("HttpUpload/HostName=127.0.0.1", "HttpUpload/Port=1", "HttpUpload/UploadPath=/upload",
                "EmailSettings/SmtpAddress=127.0.0.1", "EmailSettings/SmtpPort=1",
                "FtpSettings/FtpServerAddress=127.0.0.1", "FtpSettings/FtpServerPort=" + LocalServer.ClosedPort(),
                "FtpSettings/FtpUserID=typist", "FtpSettings/FtpUserPW=" + Encrypted("pw"));
            string[] files = { MakeFile(app.Root + "HttpUpload/h.dss"), MakeFile(app.Root + "AltHttpUpload/a.dss"),
                MakeFile(app.Root + "EmailUpload/e.dss"), MakeFile(app.Root + "FtpUpload/f.dss") };
            MainForm form = app.Start();
            WaitForUploads(form);
            Assert.All(files, file => Assert.True(File.Exists(file)));
            Assert.Contains("HttpClient component is not initialized", ErrorLog);
            Assert.Contains("SmtpClient component is not initialized", ErrorLog);
            // FTP fails on the connection and logs the full path of the unsent file.
            Assert.Contains("Error sending " + files[3], ErrorLog);
            // No alternate host is configured, so AltHttpUpload only logs that and keeps a.dss.
            Assert.Contains("No alternate Http host is set", SystemLog);
        }
    }
}

namespace DssExtractor
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;


    using SocketTools;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs once the form is first displayed, so startup work happens with a visible window and
        /// any message boxes have an owner on screen.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // A failed AlternatePaths load ends startup here, before licensing, component setup or
            // any transport work can touch those folders.
            if (loadError)
            {
                WriteErrorLog("Error reading AlternatePaths file - closing application!");
                WriteSystemLog("Error reading AlternatePaths file - closing application!");
                this.Close();
                return;
            }

            // Attempt to read license file (if not licensed)
            if (!this.IsLicensed)
            {
                // Only reads the file when not already licensed; a failed read does not stop the
                // rest of startup.
                this.ReadLicenseFile();
            }

            // Initialize HTTP client SocketTools component
            if (!this.httpClient.Initialize("YOUR_SOCKETTOOLS_RUNTIME_KEY"))
            {
                // Initialization failures are logged and shown but startup continues, so later
                // HTTP or mail use may run on an uninitialized component.
                this.WriteSystemLog("Unable to initialize HTTP client SocketTools component during application startup");
                System.Windows.Forms.MessageBox.Show("Unable to initialize HTTP client SocketTools component during application startup");
            }

            // Initialize SMTP client SocketTools component
            if (!this.smtpClient.Initialize("YOUR_SOCKETTOOLS_RUNTIME_KEY"))
            {
                this.WriteSystemLog("Unable to initialize SMTP client SocketTools component during application startup");
                System.Windows.Forms.MessageBox.Show("Unable to initialize SMTP client SocketTools component during application startup");
            }

            // Initialize MailMessage client SocketTools component
            if (!this.mailMessage.Initialize("YOUR_SOCKETTOOLS_RUNTIME_KEY"))
            {
                this.WriteSystemLog("Unable to initialize MailMessage client SocketTools component during application startup");
                System.Windows.Forms.MessageBox.Show("Unable to initialize MailMessage client SocketTools component during application startup");
            }

            // Pending files are only picked up when no manual download and no download, transport,
            // upload, alternate upload, e-mail or FTP job is already running, so startup never
            // starts a second job over an active one.
            if (!this.ManualDownload() && !this.Downloading && !this.Transporting && !this.Uploading && !this.AltUploading && !this.Emailing && !this.Ftping)
            {
                // Put allowed audio file extensions to array
                string[] allowedExtensions = new[] { "dss", "ds2", "mp3", "wma", "wav", "m4a" };

                // Each folder scan throws if its directory is missing; the download temp folder is
                // searched recursively, the upload folders only at top level, and extensions are
                // matched case-insensitively on the path ending.
                // Check contents of download tmp directory
                List<string> downloadTmpAudioFile =
                    Directory.GetFiles(this.DownloadTmp.TrimEnd('\\'), @"*.*", SearchOption.AllDirectories)
                        .Where(file => allowedExtensions.Any(file.ToLower().EndsWith)).ToList();

                // Check contents of HTTP upload dir
                List<string> httpUploadFolderContents =
                    Directory.GetFiles(this.HttpUploadFldr.TrimEnd('\\')).Where(file => allowedExtensions.Any(file.ToLower().EndsWith)).ToList();

                // Check content of alternative HTTP upload dir
                List<string> altHttpUploadFolderContents = Directory.GetFiles(this.AltHttpUploadFldr.TrimEnd('\\')).Where(file => allowedExtensions.Any(file.ToLower().EndsWith)).ToList();

                // Check contents of FTP upload dir
                List<string> ftpUploadFolderContents =
                    Directory.GetFiles(this.FtpUploadFldr.TrimEnd('\\')).Where(file => allowedExtensions.Any(file.ToLower().EndsWith)).ToList();

                // Check contents of Email upload dir
                List<string> emailUploadFolderContents =
                    Directory.GetFiles(this.EmailUploadFldr.TrimEnd('\\')).Where(file => allowedExtensions.Any(file.ToLower().EndsWith)).ToList();

                // Check if files at transport source folders
                if (downloadTmpAudioFile.Count() > 0 || httpUploadFolderContents.Count() > 0 || altHttpUploadFolderContents.Count() > 0 || ftpUploadFolderContents.Count() > 0 || emailUploadFolderContents.Count() > 0)
                {
                    // Start transport job
                    this.TransportJobs();
                }
            }
        }

        /// <summary>
        /// Reads Reg.dat through the licence form's own check and takes its verdict.
        /// </summary>
        private void ReadLicenseFile()
        {
            using (LicenseInfoRequest licenseForm = new LicenseInfoRequest() { xLocation = this.Location.X, yLocation = this.Location.Y })
            {
                licenseForm.ReadLicenseFile();
                this.IsLicensed = licenseForm.IsLicensed;
            }
        }

        /// <summary>
        /// True while a Manual Download is copying and transporting the picked files.
        /// </summary>
        private bool ManualDownload()
        {
            return this.ManualDownloading;
        }

        private void tsmiQuery_Click(object sender, EventArgs e)
        {
            this.Query = this.Query == "true" ? "false" : "true";
            this.tsmiQuery.Checked = this.Query == "true";
        }

        /// <summary>
        /// Copies the audio files the user picks into the UserSelect holding folder and transports
        /// them.
        /// </summary>
        private void tsmiManualDownload_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Multiselect = true;
                openFileDialog.Filter = "Audio files|*.dss;*.ds2;*.mp3;*.wma;*.wav;*.m4a";
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                this.ManualDownloading = true;
                foreach (string file in openFileDialog.FileNames)
                {
                    try
                    {
                        File.Copy(file, this.UserSelectTmp + Path.GetFileName(file));
                        this.WriteSystemLog(Path.GetFileName(file) + " copied to " + this.UserSelectTmp);
                    }
                    catch (Exception ex)
                    {
                        this.WriteErrorLog("Error copying " + file + " - " + ex.Message);
                    }
                }
                this.TransportJobs();
                this.ManualDownloading = false;
            }
        }

        private void tsmiLicense_Click(object sender, EventArgs e)
        {
            using (LicenseInfoRequest licenseForm = new LicenseInfoRequest() { xLocation = this.Location.X, yLocation = this.Location.Y })
            {
                licenseForm.ShowDialog(this);
                this.IsLicensed = licenseForm.IsLicensed;
            }
        }

        private void RetryTimer_Tick(object sender, EventArgs e)
        {
            this.RetryTimer.Enabled = false;
            this.TransportJobs();
        }
    }
}

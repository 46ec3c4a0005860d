/*
 * Watches for removable drives and, when one appears, moves recorder voice jobs off it into local
 * staging folders, keeps a backup copy of each, and then hands over to the transport step. The
 * constructor applies optional folder overrides from AlternatePaths.xml, builds the staging paths,
 * creates the folders and loads Config.xml, and only then subscribes to drive arrival.
 * OnDriveArrived ignores a drive that is already being handled, reloads the settings, waits and
 * calls MoveOlympus. MoveOlympus walks up to twelve fixed folders on the drive, optionally stamps
 * a subject into DSS or DS2 jobs, copies each job to backup and staging and deletes the original.
 * It then reports the count, closes the drive's Explorer window and calls TransportJobs. All
 * settings are held as strings and compared against exact text such as "true".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Media;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace DssExtractor
{
	/// <summary>
	/// DssExtractorPro is a Windows Forms program to download and transport Olympus Dictation (DSS Professional) and Ricoh digital recorder voice files.
	/// To be run on an interview room computer workstation.  It recognises when one of these recorders has been connected and automatically 
	/// downloads the Voice job files to a configured data source.
	/// </summary>
	/// <remarks>
	/// DssExtractorPro watches for the connection of a voice recorder, when it is connected it automatically downloads the contents.  Which resides in the appropriate 
	/// folder/folders;
	/// <list type="bullet">
	/// <item>Either: (For Olympus recorders) one or more of DSS_FLDA, DSS_FLDB, DSS_FLDC, DSS_FLDD, DSS_FLDE DSS_FLDF and DSS_FLDG</item>
	/// <item>Or: (For Ricoh recorders) one or more of Recoder\Folder_A, Recorder\Folder_B, Recorder\Folder_C, Recorder\Folder_D and Recorder\Folder_E.</item>
	/// </list> 
	/// When the contents of each folder are downloaded it waits for any voice file still in use, creates another copy of each job as a backup (for verification purposes 
	/// only).  It lets the user know how many voice jobs were stored and then closes the window of the drive that was connected.
	/// </remarks>
	public partial class MainForm : System.Windows.Forms.Form
	{
		// Settings read from Config.xml by ReadConfiguration, as strings.
		string FileLife = "21", DriveWaitDelay = "0", RetryInterval = "0", HttpUploadRetryCount = "0";
		/// <summary>
		/// Flags are compared against the exact lowercase strings "true" or "false", so a value
		/// such as "True" or "yes" matches neither. For NoSafeRemoval only "false" enables closing
		/// the drive window, and for PlayPrompts only "true" enables spoken prompts.
		/// </summary>
		string NoSafeRemoval = "false", ConfirmTransport = "false", PlayPrompts = "false", Query = "false", PromptForSubject = "false",
			AllowMultipleInstances = "false", HttpUploadsAreIndependent = "false", PhilipsEOL = "false", PhilipsSyncDateTime = "false";
		/// <summary>
		/// BackupFldr is used as a plain prefix: backup paths are built as BackupFldr followed by
		/// Backup\Olympus\FolderX\, so a configured value needs its trailing backslash. An empty
		/// value leaves a path relative to the process's current directory.
		/// </summary>
		string BackupFldr = "", SubjectFieldName = "", FileNamePrefix = "", PhilipsEncryptionPassword = "";
		string GrundigDestFld = "", PhilipsDestFld = "", UserSelectDestFld = "", OlympusDestFldA = "", OlympusDestFldB = "",
			OlympusDestFldC = "", OlympusDestFldD = "", OlympusDestFldE = "", OlympusDestFldF = "", OlympusDestFldG = "";
		string QueryName1 = "", QueryName2 = "", QueryName3 = "", QueryName4 = "", QueryName5 = "", QueryName6 = "", QueryName7 = "", QueryName8 = "";
		string QueryPath1 = "", QueryPath2 = "", QueryPath3 = "", QueryPath4 = "", QueryPath5 = "", QueryPath6 = "", QueryPath7 = "", QueryPath8 = "";
		/// <summary>
		/// Primary upload settings. At the start of every download, MoveOlympus copies UseHttps,
		/// HostName, UploadPath, FieldName, Port, LoginName and LoginPW into the matching Http*
		/// fields.
		/// </summary>
		string UseHttps = "false", HostName = "", UploadPath = "", FieldName = "", Port = "", LoginName = "", LoginPW = "",
			ProxyHost = "", ProxyPort = "", ProxyLogin = "", ProxyPW = "";
		/// <summary>
		/// Working copy of the upload settings, refreshed from the primary ones by each MoveOlympus
		/// call, so every download starts from the configured values whatever an earlier run left
		/// here.
		/// </summary>
		string HttpUseHttps = "false", HttpHostName = "", HttpUploadPath = "", HttpFieldName = "", HttpPort = "", HttpLoginName = "", HttpLoginPW = "";
		string AltUseHttps = "false", AltHostName = "", AltUploadPath = "", AltFieldName = "", AltPort = "", AltLoginName = "", AltLoginPW = "";
		string EmailFrom = "", EmailTo = "", SmtpAddress = "", SmtpPort = "", SmtpRequireSsl = "false", SmtpUserName = "", SmtpPassword = "";
		string FtpServerAddress = "", FtpServerPort = "", FtpUserID = "", FtpUserPW = "", FtpUseSsl = "false";

		// Files and folders, all under the program's folder unless AlternatePaths.xml moves them.
		string Configuration = Application.StartupPath + "\\Config.xml";
		string SystemLog = Application.StartupPath + "\\System.log";
		string ErrorLog = Application.StartupPath + "\\Error.log";
		string PromptsFolder = Application.StartupPath + "\\Prompts\\";
		/// <summary>
		/// DownloadTmp is the root of every staging folder. The constructor derives the Olympus,
		/// Grundig, Philips and UserSelect subfolders from it after AlternatePaths.xml has had its
		/// chance to change it; each path ends in a backslash because names are appended by plain
		/// concatenation.
		/// </summary>
		string DownloadTmp = Application.StartupPath + "\\DownloadTmp\\";
		string HttpUploadFldr = Application.StartupPath + "\\HttpUpload\\";
		string AltHttpUploadFldr = Application.StartupPath + "\\AltHttpUpload\\";
		string FtpUploadFldr = Application.StartupPath + "\\FtpUpload\\";
		string EmailUploadFldr = Application.StartupPath + "\\EmailUpload\\";
		/// <summary>
		/// Staging folders filled by MoveOlympus. Each Ricoh Folder_X from A to E also lands in
		/// OlyFldXTmp, so both recorder types share one staging folder per letter.
		/// </summary>
		string OlyFldATmp, OlyFldBTmp, OlyFldCTmp, OlyFldDTmp, OlyFldETmp, OlyFldFTmp, OlyFldGTmp, GrundigTmp, PhilipsTmp, UserSelectTmp;

		/// <summary>
		/// OnDriveArrived raises Downloading before MoveOlympus runs. Near the end of MoveOlympus
		/// it is cleared, and Transporting is raised just before TransportJobs is called.
		/// </summary>
		bool Downloading, Transporting, Uploading, AltUploading, Emailing, Ftping, ManualDownloading;
		/// <summary>
		/// loadError is set when AlternatePaths.xml cannot be read and stops the constructor before
		/// folders are created or drives are watched. StartingUp is true only while the
		/// constructor's first ReadConfiguration call runs.
		/// </summary>
		bool loadError, StartingUp, haveQuery, HaveAltHttpHost;
		public bool IsLicensed;
		/// <summary>
		/// Set back to 1 at the start of each download.
		/// </summary>
		int HttpRetryCount;
		/// <summary>
		/// Paths of WAV prompts queued by MoveOlympus and then handed to PlayPrompt; each download
		/// appends to this list.
		/// </summary>
		List<string> playlist = new List<string>();
		/// <summary>
		/// Drive roots currently being handled. An entry is added on arrival and removed by
		/// MoveOlympus once the drive's files have been processed, so a later reconnection of the
		/// same drive is handled again.
		/// </summary>
		List<string> driveList = new List<string>();
		/// <summary>
		/// Read after each ShowGetSubject call; a non-empty value is written as ASCII into the job
		/// file starting at byte offset 798.
		/// </summary>
		string SubjectNumber = "";
		/// <summary>
		/// Raises DeviceArrived when a drive is connected. It is created and subscribed only at the
		/// end of a constructor that got past the AlternatePaths.xml check.
		/// </summary>
		Dolinay.DriveDetector driveDetector;

		/// <summary>
		/// Win32 message and command values: sending WM_SYSCOMMAND with SC_CLOSE asks a window to
		/// close as if the user had picked Close from its system menu.
		/// </summary>
		const int WM_SYSCOMMAND = 0x0112;
		const int SC_CLOSE = 0xF060;

		/// <summary>
		/// FindWindow returns the handle of the top-level window that matches both class and title
		/// exactly, or 0 when none does. PostMessage queues the message and returns without waiting
		/// for the window to act on it.
		/// </summary>
		[DllImport("user32.dll")]
		static extern int FindWindow(string lpClassName, string lpWindowName);
		[DllImport("user32.dll")]
		static extern int PostMessage(int hWnd, int Msg, int wParam, int lParam);

		/// <summary>
		/// Applies any folder overrides, derives the staging folders, creates them, loads the
		/// settings and finally starts listening for drives. If AlternatePaths.xml is bad, it stops
		/// right after deriving the paths and leaves the drive detector unset.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

			// AlternatePaths.xml (one row) may move the download and upload folders; a file that
			// cannot be read makes MainForm_Shown log the error and close the program.
			string alternatePaths = Application.StartupPath + "\\AlternatePaths.xml";
			// Without this file, every default path under the program folder stays in force.
			if (File.Exists(alternatePaths))
			{
				try
				{
					// ReadXml loads the XML into one or more tables, and only the first row of the
					// first table is used. An empty file, a file with no table, or a table with no
					// rows throws and lands in the catch below.
					DataSet alt = new DataSet();
					alt.ReadXml(alternatePaths);
					DataRow row = alt.Tables[0].Rows[0];
					// Returns the column's text when the column exists and otherwise keeps the
					// current path. A column present in the table but empty in this row holds
					// DBNull, which fails the cast to string and also sets loadError. Example: a
					// row with only a DownloadTmp column of D:\Jobs\ moves the staging root and
					// leaves the four upload folders unchanged.
					string AltPath(string column, string current) => row.Table.Columns.Contains(column) ? (string)row[column] : current;
					DownloadTmp = AltPath("DownloadTmp", DownloadTmp);
					HttpUploadFldr = AltPath("HttpUploadFldr", HttpUploadFldr);
					AltHttpUploadFldr = AltPath("AltHttpUploadFldr", AltHttpUploadFldr);
					FtpUploadFldr = AltPath("FtpUploadFldr", FtpUploadFldr);
					EmailUploadFldr = AltPath("EmailUploadFldr", EmailUploadFldr);
				}
				catch (Exception)
				{
					// Only the flag is recorded here. Paths already overridden before the failing
					// column keep their new values, and the staging paths below are still derived
					// from them.
					loadError = true;
				}
			}
			// Derived after the overrides so the staging subfolders follow a moved DownloadTmp.
			// With the default root, FolderA becomes the program folder plus
			// DownloadTmp\Olympus\FolderA\.
			OlyFldATmp = DownloadTmp + "Olympus\\FolderA\\";
			OlyFldBTmp = DownloadTmp + "Olympus\\FolderB\\";
			OlyFldCTmp = DownloadTmp + "Olympus\\FolderC\\";
			OlyFldDTmp = DownloadTmp + "Olympus\\FolderD\\";
			OlyFldETmp = DownloadTmp + "Olympus\\FolderE\\";
			OlyFldFTmp = DownloadTmp + "Olympus\\FolderF\\";
			OlyFldGTmp = DownloadTmp + "Olympus\\FolderG\\";
			GrundigTmp = DownloadTmp + "Grundig\\";
			PhilipsTmp = DownloadTmp + "Philips\\";
			UserSelectTmp = DownloadTmp + "UserSelect\\";
			// Returning early skips folder creation, the settings read and the drive subscription,
			// so no drive is ever handled in this state.
			if (loadError)
				return;

			// CreateDirectory also creates missing parent folders and does nothing for a folder
			// that already exists, so this is repeated on every start. A path it cannot create
			// throws out of the constructor.
			foreach (string folder in new[] { OlyFldATmp, OlyFldBTmp, OlyFldCTmp, OlyFldDTmp, OlyFldETmp, OlyFldFTmp, OlyFldGTmp, GrundigTmp,
				PhilipsTmp, UserSelectTmp, HttpUploadFldr, AltHttpUploadFldr, FtpUploadFldr, EmailUploadFldr })
				Directory.CreateDirectory(folder);
			// StartingUp brackets only this first read; the reload done for each arriving drive
			// runs with it false.
			StartingUp = true;
			ReadConfiguration();
			StartingUp = false;

			// Subscribed last, after the settings and folders are ready, so no arrival is
			// processed against unloaded settings.
			driveDetector = new Dolinay.DriveDetector();
			driveDetector.DeviceArrived += new Dolinay.DriveDetectorEventHandler(OnDriveArrived);
		}

		/// <summary>
		/// A recorder's drive appeared: unless it is already being handled, reload the settings
		/// (creating missing destination folders), wait DriveWaitDelay seconds and download it.
		/// </summary>
		private void OnDriveArrived(object sender, Dolinay.DriveDetectorEventArgs e)
		{
			// A second arrival for a drive whose download is still in progress is ignored. The
			// entry is removed near the end of MoveOlympus.
			if (driveList.Contains(e.Drive))
				return;
			// Recorded before the delay and the download, so any repeat event for this drive
			// raised meanwhile is ignored.
			driveList.Add(e.Drive);
			// Reloading here picks up any change made to Config.xml since start-up, such as a new
			// BackupFldr or PromptForSubject value.
			ReadConfiguration();
			// DriveWaitDelay is in seconds: "5" gives a 5000 ms pause and the default "0" gives
			// none. A value that is not a whole number makes Convert.ToInt32 throw before anything
			// is downloaded.
			PauseApp(Convert.ToInt32(DriveWaitDelay) * 1000);
			Downloading = true;
			// The drive root is passed on as given. Every path on the recorder is built by
			// appending folder names to it, so it has to end with a backslash, as in E:\.
			MoveOlympus(e.Drive);
		}

		#region Move Olympus

		/// <summary>
		/// Moves every voice job found in the recorder's known folders off the drive, then reports
		/// the count, closes the drive's Explorer window and starts the transport. Twelve folders
		/// are tried in a fixed order: seven from DSS_FLDA to DSS_FLDG and five from
		/// Recorder\Folder_A to Folder_E. Each existing folder is handled the same way, and a
		/// failure inside one folder ends only that folder's loop. FileCount totals the jobs moved
		/// from all of them.
		/// </summary>
		private void MoveOlympus(string drive)
		{

			// Show the window, pause then begin downloading
			this.Show();
			// Restores the window from minimised or maximised so the progress bar and label are
			// visible during the download.
			WindowState = FormWindowState.Normal;
			int FileCount = 0;
			string name, prefix, ext = "";
			// name, prefix, ext and xValue are shared by every folder loop and set afresh for each
			// file before use.
			int xValue = 0;
			ShowInfoForm("Olympus Digital Recorder Detected " + drive, 1000, true);

			// pause for two seconds to allow Olympus contents to appear on default window
			PauseApp(2000);

			// Each download restarts the retry counter at 1 and reloads the working upload
			// settings from the primary ones.
			HttpRetryCount = 1;
            HttpUseHttps = UseHttps;
			HttpHostName = HostName;
			HttpUploadPath = UploadPath;
			HttpFieldName = FieldName;
			HttpPort = Port;
			HttpLoginName = LoginName;
			HttpLoginPW = LoginPW;
			
			// Covers all twelve folder passes. An exception not handled inside a loop, such as
			// GetFiles failing because the drive was pulled, skips the remaining folders but still
			// falls through to the summary, the window close and TransportJobs.
			try
			{
				//See if DSS_FLDA folder exists on Olympus recorder
				if (System.IO.Directory.Exists(drive +  "DSS_FLDA" + "\\"))
				{
					
					// Only files directly inside DSS_FLDA are listed; subfolders are not searched.
					DirectoryInfo diFldA = new DirectoryInfo(drive + "DSS_FLDA" + "\\");
					List<FileInfo> fiA = new List<System.IO.FileInfo>();
					fiA.AddRange(diFldA.GetFiles());
					// The extension is lowered before the test, so JOB.DSS and job.dss both match.
					// Any other file on the recorder is left where it is.
					var folderA= fiA.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countA = folderA.Count;
					// The bar is sized to this folder alone and restarts for each folder. With no
					// matching files the loop below does not run at all.
					tsProgbar.Maximum = countA;
					// i is the 1-based number of the next job to show. It advances only after a
					// job is fully moved, so a skipped or failed job does not use up a number.
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					// folderA is a snapshot taken before the loop, so files that appear on the
					// recorder during the download wait until it is connected again.
					foreach (FileInfo file in folderA)
					{
   						// Wait for file to be free
						int timer = 0;
						// timer counts the polls of the lock check; timedOut marks the file to be
						// skipped.
						bool timedOut = false;

						// The check is made per file, but a missing backup folder ends the whole
						// loop at the first file. The message therefore appears once per recorder
						// folder that holds jobs.
						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderA\\"))
						{
							// The suffix counter restarts at 0 for every file, so each file's
							// search for a free name begins at +1.
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							// prefix is the name without its extension, used to build the +N
							// variants when the name is already taken.
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							// Polls until the file is free or 100 polls have passed. A file that
							// is never locked skips the wait entirely.
							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									// A timed-out file gets an error-log line but no dialog. It
									// stays on the recorder, and the loop goes on with the next
									// file.
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								// Only the backup folder is checked for a clash, and the name
								// chosen here is then used for the staging copy and the log as
								// well. Example: if REC001.DSS is already backed up, xValue 1
								// gives REC001+1.DSS, and if that exists too, REC001+2.DSS.
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderA\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderA\\" + name))
									{
										xValue++;
										// The suffix goes between the name and the extension, so
										// the renamed copy keeps its type: REC001.DSS becomes
										// REC001+1.DSS, not REC001.DSS+1.
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}
								// Any failure from here to the delete below, including the subject
								// write, ends this folder's loop after one error dialog and two
								// error-log lines.
								try
								{
									// The label shows the position within this folder, for example
									// "Downloading DSS_FLDA 3 of 12".
									tsLabel1.Text = "Downloading DSS_FLDA " + i.ToString() + " of " + folderA.Count.ToString();
									tsProgbar.Value = i;
									// Adds half a second per job, so ten jobs in one folder add
									// about five seconds to the download.
									PauseApp(500);

                                    // The exact string "true" is required. Any other value,
                                    // including "True", skips the subject prompt. Only DSS and
                                    // DS2 jobs have the subject field at offset 798; other audio
                                    // files are not asked for one.
                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        // ShowGetSubject receives the name chosen for the backup,
                                        // which may already carry a +N suffix.
                                        ShowGetSubject(name);
                                        // An empty SubjectNumber leaves the job untouched, and it
                                        // is copied as it is.
                                        if (SubjectNumber != "")
                                        {
                                            // The subject is written into the recorder's own file
                                            // before any copy is made, so the backup and the
                                            // staging copy both carry it.
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                // ASCII encoding gives one byte per character, and
                                                // any character outside ASCII becomes a question
                                                // mark.
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                // FileMode.Open opens the existing file without
                                                // truncating it, so only the bytes written change.
                                                // Example: a 4-character subject replaces bytes 798
                                                // to 801 and leaves byte 802 onward as it was; a
                                                // file shorter than that is extended.
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                // Bytes are written one at a time, with no length
                                                // prefix or terminator, unlike
                                                // BinaryWriter.Write(string).
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                // A failed subject write ends this folder's loop.
                                                // The finally below still closes the writer first,
                                                // and the job stays on the recorder, uncopied.
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                // Closing here releases the handle on the recorder
                                                // file before File.Copy reads it and File.Delete
                                                // removes it. wr stays null when the FileStream
                                                // could not be opened, and then there is nothing to
                                                // close.
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									// The backup is made first. Overwriting is allowed, although
									// the name has already been made unique against this folder
									// above.
									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderA\\" + name, true);
									// The backup's creation time is set to the moment of download.
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderA\\" + name, DateTime.Now);
									// The staging copy may not overwrite. An existing file of that
									// name in OlyFldATmp throws, which leaves the backup made and
									// the source still on the recorder, and ends this folder's
									// loop.
									File.Copy(file.FullName, OlyFldATmp + name);
									// The original is deleted only after both copies have
									// succeeded.
									File.Delete(file.FullName);
									// The log line names the possibly renamed file and the staging
									// folder, not the backup.
									WriteSystemLog(name + " moved to " + OlyFldATmp);

									// FileCount runs across all twelve folders and is the number
									// reported and announced at the end.
									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									// The modal dialog halts the download until the user dismisses
									// it; only then does the loop end.
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									// The full path on the recorder is logged, since the job is
									// still there.
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							// Reached when BackupFldr does not lead to an existing
							// Backup\Olympus\FolderA. Nothing from DSS_FLDA is moved.
							MessageBox.Show("Unable To Download As Backup FolderA Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderA Not Found!");
							break;
						}

					}
				}

				//See if FLDB folder exists on Olympus Recorder
				if (System.IO.Directory.Exists(drive + "DSS_FLDB" + "\\"))
				{
					
					// Same steps as DSS_FLDA, with Backup\Olympus\FolderB as the backup and
					// OlyFldBTmp as the staging folder.
					DirectoryInfo diFldB = new DirectoryInfo(drive + "DSS_FLDB" + "\\");
					List<System.IO.FileInfo> fiB = new List<System.IO.FileInfo>();
					fiB.AddRange(diFldB.GetFiles());
					var folderB = fiB.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countB = folderB.Count;
					// Maximum and the counter i restart here, so the bar shows progress within
					// DSS_FLDB only.
					tsProgbar.Maximum = countB;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in folderB)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						// As with DSS_FLDA, the backup folder is not created here; it must already
						// exist.
						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderB\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								// Suffixes are counted per backup folder. REC001.DSS may become
								// REC001+1.DSS in FolderB while a file of the same name in FolderA
								// keeps its name.
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderB\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderB\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}								
								try
								{
									tsLabel1.Text = "Downloading DSS_FLDB " + i.ToString() + " of " + folderB.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                // Opening can fail if another process has taken the
                                                // file since the lock check; that lands in the catch
                                                // below.
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									// A failure in FolderB's copies stops only DSS_FLDB. The
									// remaining folders are still tried, because each break leaves
									// just the current foreach.
									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderB\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderB\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldBTmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldBTmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							// Shown for DSS_FLDB only; folders C to G and the Ricoh folders are
							// still checked afterwards.
							MessageBox.Show("Unable To Download As Backup FolderB Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderB Not Found!");
							break;
						}

					}
				}

				//See if DSS_FLDC folder exists on Olympus Recorder
				if (System.IO.Directory.Exists(drive +  "DSS_FLDC" + "\\"))
				{
					// DSS_FLDC follows the same pattern into Backup\Olympus\FolderC and
					// OlyFldCTmp.
					DirectoryInfo diFldC = new DirectoryInfo(drive + "DSS_FLDC" + "\\");
					List<System.IO.FileInfo> fiC = new List<System.IO.FileInfo>();
					fiC.AddRange(diFldC.GetFiles());
					var folderC = fiC.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countC = folderC.Count;
					tsProgbar.Maximum = countC;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in folderC)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderC\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderC\\" + name))
								{
									// The search always ends, because each pass tries a new
									// suffix. With +1 to +3 already taken, it settles on +4.
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderC\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}								
								try
								{
									// The counter text restarts at 1 for DSS_FLDC, while FileCount
									// keeps the total from the earlier folders.
									tsLabel1.Text = "Downloading DSS_FLDC " + i.ToString() + " of " + folderC.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderC\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderC\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldCTmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldCTmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderC Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderC Not Found!");
							break;
						}

					}
				}

				//See if DSS_FLDD folder exists on Olympus Recorder
				if (System.IO.Directory.Exists(drive + "DSS_FLDD" + "\\"))
				{
					// DSS_FLDD uses Backup\Olympus\FolderD and OlyFldDTmp.
					DirectoryInfo diFldD = new DirectoryInfo(drive + "DSS_FLDD" + "\\");
					List<System.IO.FileInfo> fiD = new List<System.IO.FileInfo>();
					fiD.AddRange(diFldD.GetFiles());
					var folderD = fiD.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countD = folderD.Count;
					tsProgbar.Maximum = countD;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in folderD)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderD\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderD\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderD\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}
								
								try
								{
									tsLabel1.Text = "Downloading DSS_FLDD " + i.ToString() + " of " + folderD.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									// Same order as in every folder: backup, creation-time stamp,
									// staging copy, delete, log.
									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderD\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderD\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldDTmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldDTmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderD Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderD Not Found!");
							break;
						}

					}
				}

				//See if DSS_FLDE folder exists on Olympus Recorder
				if (System.IO.Directory.Exists(drive +  "DSS_FLDE" + "\\"))
				{
					
					// DSS_FLDE uses Backup\Olympus\FolderE and OlyFldETmp; Ricoh Folder_E later
					// shares both.
					DirectoryInfo diFldE = new DirectoryInfo(drive + "DSS_FLDE" + "\\");
					List<System.IO.FileInfo> fiE = new List<System.IO.FileInfo>();
					fiE.AddRange(diFldE.GetFiles());
					var folderE = fiE.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countE = folderE.Count;
					tsProgbar.Maximum = countE;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in folderE)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderE\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderE\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderE\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}								
								try
								{
									tsLabel1.Text = "Downloading DSS_FLDE " + i.ToString() + " of " + folderE.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderE\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderE\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldETmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldETmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderE Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderE Not Found!");
							break;
						}

					}
				}

				//See if DSS_FLDF folder exists on Olympus Recorder
				if (System.IO.Directory.Exists(drive +  "DSS_FLDF" + "\\"))
				{
					
					// DSS_FLDF has no Ricoh counterpart, so only Olympus jobs reach
					// Backup\Olympus\FolderF and OlyFldFTmp.
					DirectoryInfo diFldF = new DirectoryInfo(drive + "DSS_FLDF" + "\\");
					List<System.IO.FileInfo> fiF = new List<System.IO.FileInfo>();
					fiF.AddRange(diFldF.GetFiles());
					var folderF = fiF.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countF = folderF.Count;
					tsProgbar.Maximum = countF;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in folderF)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderF\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderF\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderF\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}								
								try
								{
									tsLabel1.Text = "Downloading DSS_FLDF " + i.ToString() + " of " + folderF.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderF\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderF\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldFTmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldFTmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderF Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderF Not Found!");
							break;
						}

					}
				}

				//See if DSS_FLDG folder exists on Olympus Recorder
				if (System.IO.Directory.Exists(drive +  "DSS_FLDG" + "\\"))
				{
					
					// DSS_FLDG, the last Olympus folder, uses Backup\Olympus\FolderG and
					// OlyFldGTmp.
					DirectoryInfo diFldG = new DirectoryInfo(drive + "DSS_FLDG" + "\\");
					List<System.IO.FileInfo> fiG = new List<System.IO.FileInfo>();
					fiG.AddRange(diFldG.GetFiles());
					var folderG = fiG.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countG = folderG.Count;
					tsProgbar.Maximum = countG;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in folderG)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderG\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderG\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderG\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}
								
								try
								{
									tsLabel1.Text = "Downloading DSS_FLDG " + i.ToString() + " of " + folderG.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderG\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderG\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldGTmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldGTmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderG Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderG Not Found!");
							break;
						}
					}
				}

				//See if Recorder\Folder_A folder exists on Ricoh Recorder
				if (System.IO.Directory.Exists(drive + "Recorder" + "\\" + "Folder_A" + "\\"))
				{
					// Ricoh Folder_A is read from Recorder\Folder_A but written to the same
					// Backup\Olympus\FolderA and OlyFldATmp as DSS_FLDA, so jobs from both
					// recorder types end up together.
					DirectoryInfo directoryA = new DirectoryInfo(drive + "Recorder" + "\\" + "Folder_A" + "\\");
					List<FileInfo> fileInfoListA = new List<System.IO.FileInfo>();
					fileInfoListA.AddRange(directoryA.GetFiles());
					var ricohFolderA = fileInfoListA.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countA = ricohFolderA.Count;
					tsProgbar.Maximum = countA;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in ricohFolderA)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						// The Olympus FolderA backup must exist for Ricoh jobs as well; otherwise
						// this folder is skipped with the same message as DSS_FLDA.
						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderA\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								// Because both recorder types share one backup folder, a Ricoh job
								// named like an earlier Olympus job gets a +N suffix here.
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderA\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderA\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}
								try
								{
									tsLabel1.Text = "Downloading Folder_A " + i.ToString() + " of " + ricohFolderA.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderA\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderA\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldATmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldATmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderA Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderA Not Found!");
							break;
						}
					}
				}

				//See if Recorder\Folder_B folder exists on Ricoh Recorder
				if (System.IO.Directory.Exists(drive + "Recorder" + "\\" + "Folder_B" + "\\"))
				{
					// Ricoh Folder_B joins the backup and staging folders of DSS_FLDB.
					DirectoryInfo directoryB = new DirectoryInfo(drive + "Recorder" + "\\" + "Folder_B" + "\\");
					List<FileInfo> fileInfoListB = new List<System.IO.FileInfo>();
					fileInfoListB.AddRange(directoryB.GetFiles());
					var ricohFolderB = fileInfoListB.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countB = ricohFolderB.Count;
					tsProgbar.Maximum = countB;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in ricohFolderB)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderB\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderB\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderB\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}
								try
								{
									// The label uses the Ricoh folder name Folder_B, although the
									// files go to the FolderB destinations shared with DSS_FLDB.
									tsLabel1.Text = "Downloading Folder_B " + i.ToString() + " of " + ricohFolderB.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderB\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderB\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldBTmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldBTmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderB Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderB Not Found!");
							break;
						}

					}
				}

				//See if Recorder\Folder_C folder exists on Ricoh Recorder
				if (System.IO.Directory.Exists(drive + "Recorder" + "\\" + "Folder_C" + "\\"))
				{
					// Ricoh Folder_C joins the backup and staging folders of DSS_FLDC.
					DirectoryInfo directoryC = new DirectoryInfo(drive + "Recorder" + "\\" + "Folder_C" + "\\");
					List<System.IO.FileInfo> fileInfoListC = new List<System.IO.FileInfo>();
					fileInfoListC.AddRange(directoryC.GetFiles());
					var ricohFolderC = fileInfoListC.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countC = ricohFolderC.Count;
					tsProgbar.Maximum = countC;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in ricohFolderC)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderC\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderC\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderC\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}
								try
								{
									tsLabel1.Text = "Downloading Folder_C " + i.ToString() + " of " + ricohFolderC.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderC\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderC\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldCTmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldCTmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderC Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderC Not Found!");
							break;
						}

					}
				}

				//See if Recorder\Folder_D folder exists on Ricoh Recorder
				if (System.IO.Directory.Exists(drive + "Recorder" + "\\" + "Folder_D" + "\\"))
				{
					// Ricoh Folder_D joins the backup and staging folders of DSS_FLDD.
					DirectoryInfo directoryD = new DirectoryInfo(drive + "Recorder" + "\\" + "Folder_D" + "\\");
					List<FileInfo> fileInfoListD = new List<System.IO.FileInfo>();
					fileInfoListD.AddRange(directoryD.GetFiles());
					var ricohFolderD = fileInfoListD.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countD = ricohFolderD.Count;
					tsProgbar.Maximum = countD;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in ricohFolderD)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderD\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderD\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderD\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}
								
								try
								{
									tsLabel1.Text = "Downloading Folder_D " + i.ToString() + " of " + ricohFolderD.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderD\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderD\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldDTmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldDTmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderD Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderD Not Found!");
							break;
						}

					}
				}

				//See if Recorder\Folder_E folder exists on Ricoh Recorder
				if (System.IO.Directory.Exists(drive + "Recorder" + "\\" + "Folder_E" + "\\"))
				{
					// Ricoh Folder_E joins the backup and staging folders of DSS_FLDE, the last of
					// the twelve folders tried.
					DirectoryInfo directoryE = new DirectoryInfo(drive + "Recorder" + "\\" + "Folder_E" + "\\");
					List<System.IO.FileInfo> fileInfoListE = new List<System.IO.FileInfo>();
					fileInfoListE.AddRange(directoryE.GetFiles());
					var ricohFolderE = fileInfoListE.FindAll(f => f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav");
					int countE = ricohFolderE.Count;
					tsProgbar.Maximum = countE;
					int i = 1;
					//Display the progress bar to show files being downloaded;
					tsProgbar.Visible = true;
					foreach (FileInfo file in ricohFolderE)
					{
						// Wait for file to be free
						int timer = 0;
						bool timedOut = false;

						if (System.IO.Directory.Exists(BackupFldr + "Backup\\Olympus\\FolderE\\"))
						{
							xValue=0;
							//Don't overwrite files, if a duplicate found.
							ext = Path.GetExtension(file.FullName);
							name = Path.GetFileName(file.FullName);
							prefix = Path.GetFileNameWithoutExtension(file.FullName);

							while (IsFileLocked(file))
							{
								PauseApp(100);
								timer++;
								if (timer == 100) // Time out after 10 seconds if file is locked/inuse
								{
									timedOut = true;
									WriteErrorLog(name + " not downloaded as it was inuse for longer than 10 seconds by some other process");
									break;
								}
							}
							if (!timedOut)
							{
								if (File.Exists(BackupFldr + "Backup\\Olympus\\FolderE\\" + name))
								{
									while (File.Exists(BackupFldr + "Backup\\Olympus\\FolderE\\" + name))
									{
										xValue++;
										name = prefix + "+" + xValue.ToString() + ext;
									}
								}
								
								try
								{
									tsLabel1.Text = "Downloading Folder_E " + i.ToString() + " of " + ricohFolderE.Count.ToString();
									tsProgbar.Value = i;
									PauseApp(500);

                                    if (PromptForSubject == "true" && HasSubjectField(ext))
                                    {
                                        ShowGetSubject(name);
                                        if (SubjectNumber != "")
                                        {
                                            BinaryWriter wr = null;
                                            try
                                            {
                                                byte[] value = UTF8Encoding.ASCII.GetBytes(SubjectNumber);
                                                wr = new BinaryWriter(new FileStream(file.FullName, FileMode.Open));
                                                // Jump to location 798, write the Subject Number
                                                wr.BaseStream.Position = 798;
                                                foreach (byte b in value)
                                                    wr.Write(b);
                                            }
                                            catch (Exception error)
                                            {
                                                MessageBox.Show(error.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                WriteErrorLog("Error writing subject to file " + file.Name);
                                                WriteErrorLog("Error = " + error.Message);
                                                break;
                                            }
                                            finally
                                            {
                                                if (wr != null)
                                                {
                                                    wr.Flush();
                                                    wr.Close();
                                                }
                                            }
                                        }
                                    }

									File.Copy(file.FullName, BackupFldr + "Backup\\Olympus\\FolderE\\" + name, true);
									File.SetCreationTime(BackupFldr + "Backup\\Olympus\\FolderE\\" + name, DateTime.Now);
									File.Copy(file.FullName, OlyFldETmp + name);
									File.Delete(file.FullName);
									WriteSystemLog(name + " moved to " + OlyFldETmp);

									FileCount++;
									i++;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Error Downloading " + file.FullName);
									WriteErrorLog("Error = " + ex.Message);
									break;
								}
							}
						}
						else
						{
							MessageBox.Show("Unable To Download As Backup FolderE Was Not Found - Please Check Configuration!", "DssExtractorPro Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							WriteErrorLog("Unable To Download - Backup FolderE Not Found!");
							break;
						}

					}
				}
			}
       		catch (Exception ex)
			{
				// Shows the exception type and message but writes no log line. Execution then
				// continues to the summary below.
				MessageBox.Show(string.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// The summary and everything after it run whether the download finished, stopped early
			// or moved nothing.
			PauseApp(1000);
			// The bar is emptied before it is hidden, so the next drive starts from zero.
			tsProgbar.Value = 0;
			tsProgbar.Visible = false;
			// FileCount includes only jobs fully moved. Locked files that timed out and jobs whose
			// copy failed are not counted.
			tsLabel1.Text = FileCount.ToString() + " Jobs Downloaded";
			WriteSystemLog(FileCount.ToString() + " jobs downloaded from " + drive);
			
			// Only the exact string "true" enables the spoken count.
			if (PlayPrompts == "true")
			{
				// Counts of 99 or more get no number prompt, only Downloaded.wav.
				if (FileCount < 99)
				{
				// Each count from 0 to 20 has its own file, so 0 jobs plays 0.wav and 14 plays
				// 14.wav.
				if (FileCount < 21)
					{
						playlist.Add(PromptsFolder + FileCount.ToString() + ".wav");
					}
	
					// Counts from 21 to 98 are split into tens and units taken from the decimal
					// digits: 47 queues 40.wav and then 7.wav.
					if (FileCount > 20)
					{
						string number = FileCount.ToString();
						// Both digits exist, because every count in this branch has exactly two
						// digits.
						string f1 = number[0].ToString();
						string f2 = number[1].ToString();
	
						switch (f1)
						{
							case "2":
								playlist.Add(PromptsFolder + "20.wav");
								break;
							case "3":
								playlist.Add(PromptsFolder + "30.wav");
								break;
							case "4":
								playlist.Add(PromptsFolder + "40.wav");
								break;
							case "5":
								playlist.Add(PromptsFolder + "50.wav");
								break;
							case "6":
								playlist.Add(PromptsFolder + "60.wav");
								break;
							case "7":
								playlist.Add(PromptsFolder + "70.wav");
								break;
							case "8":
								playlist.Add(PromptsFolder + "80.wav");
								break;
							case "9":
								playlist.Add(PromptsFolder + "90.wav");
								break;
						}
						// A units digit of 0 matches no case, so 30 queues only 30.wav.
						switch (f2)
						{
							case "1":
								playlist.Add(PromptsFolder + "1.wav");
								break;
							case "2":
								playlist.Add(PromptsFolder + "2.wav");
								break;
							case "3":
								playlist.Add(PromptsFolder + "3.wav");
								break;
							case "4":
								playlist.Add(PromptsFolder + "4.wav");
								break;
							case "5":
								playlist.Add(PromptsFolder + "5.wav");
								break;
							case "6":
								playlist.Add(PromptsFolder + "6.wav");
								break;
							case "7":
								playlist.Add(PromptsFolder + "7.wav");
								break;
							case "8":
								playlist.Add(PromptsFolder + "8.wav");
								break;
							case "9":
								playlist.Add(PromptsFolder + "9.wav");
								break;
						}
					}
				}
			// Downloaded.wav always follows the number prompt, and both are queued before
			// PlayPrompt is called.
			playlist.Add(PromptsFolder + "Downloaded.wav");
			PlayPrompt();
		}
			PauseApp(2000);

			// For a drive root of E:\ this gives E:, used in the fallback title "Removable Disk
			// (E:)".
			string letter = drive.Replace("\\", "");
			// Only the exact value "false" enables the window close; any other value leaves the
			// Explorer window open.
			if (NoSafeRemoval == "false")
			{
				try
				{
					// FindWindow matches the whole title exactly. A window titled with the drive
					// root, such as E:\, is tried first and the "Removable Disk (E:)" title
					// second, and at most one window is closed.
					int ptr;
					//Try and close the drive window based on drivename
					if ((ptr = FindWindow("CabinetWClass", drive)) > 0)
					{
						// CabinetWClass is the class name of Explorer folder windows. PostMessage
						// returns at once, so the window may still be closing when the code moves
						// on.
						PostMessage(ptr, WM_SYSCOMMAND, SC_CLOSE, 0);
					}
					else //Try and close the drive window based on drive label
						if ((ptr = FindWindow("CabinetWClass", "Removable Disk (" + letter + ")")) > 0)
						{
							PostMessage(ptr, WM_SYSCOMMAND, SC_CLOSE, 0);
						}
				}
				catch (Exception ex)
				{
					// A failure here goes to the system log, not the error log, and does not stop
					// the transport.
					WriteSystemLog("Exception encountered removing drive window was " + ex.Message);
				}
			}
			
			// The drive is released before the transport, so the same drive arriving again is
			// downloaded anew.
			driveList.Remove(drive);

			// Transporting is raised before Downloading is cleared, so one of the two stays set
			// throughout this switch.
			Transporting = true;
			Downloading = false;
			// This is shown even when some files were skipped or failed and remain on the
			// recorder.
			tsLabel1.Text = "Safe To Remove Olympus";

			PauseApp(2000);

			tsLabel1.Text = "Transporting";

			//pause for one second to allow transport routine to complete multiple copy before running TransportJobs routine
			PauseApp(1000);
			// TransportJobs runs last, after the drive has been released and the download flags
			// switched.
			TransportJobs();

		}
		#endregion Move Olympus
	}
}

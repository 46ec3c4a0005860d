/*
 * Moves audio files from ten holding folders to their destinations, then starts background senders
 * for four upload folders. TransportJobs walks the holding folders in a fixed order: the
 * user-select folder, then a second folder, then lettered folders A to G, then a last one. Each
 * audio file first waits out a lock. It is then deleted when under 2049 bytes, or copied under a
 * free name and its source deleted. With Query on, a dialog picks one of eight query paths
 * instead, and its answer carries across folders. Each sender runs through StartUpload, which
 * clears its own flag when the worker completes, and a failed transport can arm RetryTimer.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Management;
using System.ComponentModel;
using System.Net;

using SocketTools.MailMessage;
using SocketTools.SmtpClient;
using SocketTools.HttpClient;

namespace DssExtractor
{
	public partial class MainForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// Runs one whole transport pass. It sets form controls and opens modal dialogs, which
		/// needs the UI thread, and it keeps that thread busy until it returns. A problem in one
		/// folder ends only that folder's loop through break, so later folders still run. An
		/// exception that escapes the per-file handlers jumps to the outer catch and skips every
		/// folder that is left. The code after the try still runs, including the spoken count, the
		/// upload start-up and the retry timer.
		/// </summary>
		private void TransportJobs()
		{
			// Cntr counts only files copied into a destination, summed over all folders. Files
			// deleted for being small and files skipped as locked are left out. Its value feeds
			// the final log line, the spoken count and the confirmation text.
			int Cntr = 0;
			// QueryChoice holds the Query dialog outcome and is declared once for the whole run, not
			// per folder. -1 means ask before the next file, 0 means the user cancelled, 1 means
			// send only the current file to Destpath, and 2 means send this and every later file
			// to Destpath. Only the OK branch ever sets it back to -1, so a 0 or a 2 carries into
			// every later brand folder.
			int QueryChoice = -1;
			// This label text is replaced for each file by the folder's progress text, and at the
			// end by the job count or Running.
			tsLabel1.Text = "Transporting";
			// Destpath is set only from the Query dialog and lives for the whole run, so with
			// QueryChoice at 1 or 2 the last chosen query path is reused. Query paths, like every
			// destination folder in this method, are joined to file names by plain concatenation.
			// Each must therefore end with a path separator.
			string Destpath = "";
			// TmpFileNm starts as the source name for each file and is swapped for a numbered name
			// when the destination already holds that name. The log lines print it, so with a
			// prefix set they show the name without the prefix.
			string TmpFileNm;
            // The bare name and the extension are kept apart, so a clash name can be rebuilt as
            // name, plus sign, number and extension, with the original extension kept last.
            string FileToCopyNameOnly = "";
            string FileToCopyExt = "";
            // BadTransport turns true on a failed copy or delete, on a missing destination, or on
            // an exception caught by the outer handler. A locked file, a missing query setup and a
            // cancelled dialog leave it false, so those files get no timed retry. At the end it
            // arms RetryTimer when RetryInterval is above zero.
            bool BadTransport = false;
			// SameName is the clash suffix. It is reset to 0 for every file, so numbering starts
			// again at +1 and is never shared between two files.
			int SameName = 0;
			this.Show();
			this.WindowState = FormWindowState.Normal;
			// Show, the Normal window state and DoEvents bring the window up and let it handle
			// waiting messages, such as painting, once before the long loops below keep the UI
			// thread busy.
			System.Windows.Forms.Application.DoEvents();
			
			// The outer try catches anything the inner handlers do not, such as a folder listing
			// or a lock check that throws. Control then jumps past every remaining folder to the
			// outer catch.
			try
			{  // UserSelect
				// Each holding folder is optional. When it does not exist, the block is skipped
				// without a message and the next folder is tried.
				if (System.IO.Directory.Exists(UserSelectTmp))
				{
					System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(UserSelectTmp);
					List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
					// GetFiles returns only files that sit directly in the folder, so audio files
					// in a subfolder are never moved by this method.
					files.AddRange(dir.GetFiles());
					// Extensions are lower-cased before the compare, so job.DSS and job.dss both
					// match. This is the only holding folder whose list includes .m4a. Files with
					// any other extension stay where they are.
					files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav" || f.Extension.ToLower() == ".m4a"));
					int fileCount = files.Count;
					
					// Maximum is the count of matching files in this folder. Each later folder
					// sets it again for its own list, so the bar starts over for every folder.
					tsProgbar.Maximum = fileCount;
					// n is the number shown as the current file and starts at 1. It advances only
					// after a copy, never after a small-file delete or a lock skip, so the same
					// number can show for several files in a row.
					int n = 1;
					tsProgbar.Visible = true;
					
					// The loop runs over the list taken above, so a file that arrives during the
					// loop waits for a later pass.
					foreach (System.IO.FileInfo fileInfo in files)
					{
						// TryCnt and FileLocked start fresh for every file, so a long lock on one
						// file does not shorten the wait for the next.
						int TryCnt = 0;
						bool FileLocked = false;
						// The three name parts are taken from the full path each time. This drops
						// any numbered name left in TmpFileNm by the previous file.
						TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
						FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
						FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

						SameName = 0;

                        // IsFileLocked is checked up to 100 times, with PauseApp(100) between
                        // checks, and the log text counts that as ten seconds. A file still locked
                        // after the hundredth check is logged and skipped, and the loop goes on
                        // with the next file. The skipped file stays in the holding folder and
                        // BadTransport keeps its value.
                        while (IsFileLocked(fileInfo)){
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100){
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                // This break leaves only the lock-wait loop, not the file loop;
                                // FileLocked is what makes the rest of this file's steps skip.
                                break;
                            }
                        }

						if (!FileLocked)
						{
							// Query is compared with the exact string true, so True or TRUE take
							// the query-off branch further down.
							if (Query == "true")
							{
								// When no query path is set, the first unlocked file of the folder
								// is logged to both logs, a box is shown and the loop breaks. Each
								// later folder that holds an unlocked audio file repeats this, so
								// no file moves at all while Query is on, and BadTransport stays
								// false.
								if (!haveQuery)
								{
									WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
									break;
								}
								// The dialog is shown only while QueryChoice is -1 and query slot 1
								// has both a name and a path. If slot 1 is empty, QueryChoice stays
								// -1, neither transport branch below runs, and the file stays in
								// the holding folder.
								if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
								{
									// A new dialog is built for each question. Its list holds slot
									// 1, then every slot from 2 to 8 whose name and path are both
									// non-empty, in slot order, so empty slots leave no gaps in
									// the list.
									QueryForm frmQuery = new QueryForm();
									frmQuery.cbQueryName.Items.Add(QueryName1);
									if ((QueryName2 != "") && (QueryPath2 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName2);
									}
									if ((QueryName3 != "") && (QueryPath3 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName3);
									}
									if ((QueryName4 != "") && (QueryPath4 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName4);
									}
									if ((QueryName5 != "") && (QueryPath5 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName5);
									}
									if ((QueryName6 != "") && (QueryPath6 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName6);
									}
									if ((QueryName7 != "") && (QueryPath7 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName7);
									}
									if ((QueryName8 != "") && (QueryPath8 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName8);
									}
                                    // The dialog title shows the name of the file being asked
                                    // about, so the user sees which file the answer applies to.
                                    frmQuery.Text = TmpFileNm;
									// ShowDialog blocks until the dialog closes, and the whole
									// pass waits here for the user.
									DialogResult resQuery = frmQuery.ShowDialog();
									// The three checks are independent. A result other than
									// Cancel, OK or Yes leaves QueryChoice at -1, so nothing below
									// runs for this file and the next file brings the dialog up
									// again.
									if (resQuery == DialogResult.Cancel)
									{
										QueryChoice = 0;
									}
									if (resQuery == DialogResult.OK)
									{
										QueryChoice = 1;
									}
									if (resQuery == DialogResult.Yes)
									{
										QueryChoice = 2;
									}
									// The switch reads QueryIndex as a slot number from 1 to 8.
									// Any other value leaves Destpath as it was, which is the
									// empty string before the first choice; Directory.Exists is
									// false for an empty string, so the not-found branch would
									// then run. The switch also runs on Cancel, but Cancel breaks
									// before Destpath is used.
									switch (frmQuery.QueryIndex)
									{
										case 1:
											Destpath = QueryPath1;
											break;
										case 2:
											Destpath = QueryPath2;
											break;
										case 3:
											Destpath = QueryPath3;
											break;
										case 4:
											Destpath = QueryPath4;
											break;
										case 5:
											Destpath = QueryPath5;
											break;
										case 6:
											Destpath = QueryPath6;
											break;
										case 7:
											Destpath = QueryPath7;
											break;
										case 8:
											Destpath = QueryPath8;
											break;
									}
									// A form shown through ShowDialog is hidden, not disposed,
									// when it closes, so Dispose releases it here.
									frmQuery.Close();
                                    frmQuery.Dispose();
								}
								// Cancel ends this folder's loop. QueryChoice is never reset from 0,
								// so every later folder also stops at its first unlocked file
								// without showing the dialog again. Files left behind stay in
								// their holding folders, and BadTransport is not set, so no retry
								// is scheduled for them.
								if (QueryChoice == 0)
								{
									break;
								}
								if (QueryChoice == 1)
								{
									// Destpath is checked before every file, not once per folder,
									// so a path that disappears midway is caught at the next file.
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to UserSelect Dest Fld
											tsLabel1.Text = "Transporting UserSelect " + n.ToString() + " of " + files.Count.ToString();
											// n stays at or below the file's position in the list,
											// so it never goes past Maximum. Example: with three
											// files where the first is under 2049 bytes, the first
											// and second files both show 1 of 3, and the third
											// shows 2 of 3.
											tsProgbar.Value = n;
											// PauseApp(500) runs before each file is handled, on
											// top of any lock wait, so every file in a folder
											// costs at least this pause.
											PauseApp(500);
											
											// A file of 2048 bytes or fewer is deleted instead of
											// copied. It is not counted in Cntr, it does not
											// advance n, and it reaches no destination.
											if (fileInfo.Length < 2049)
											{
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            }
											else
											{
												// With a prefix P, job.dss is copied as P-job.dss,
												// and the clash check tests that prefixed name. A
												// numbered name keeps the prefix in front, as
												// P-job+1.dss.
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														// Tries +1, +2 and so on until a name is free.
														// Example: with job.dss and job+1.dss already
														// present, the file is copied as job+2.dss. The
														// enclosing if tests the same condition, so
														// numbering only starts when there is a clash.
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													// Without a prefix, the clash test and the numbering
													// work on the plain name: job.dss first, then
													// job+1.dss, and so on.
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												// The source is deleted only after Copy returns.
												// Copy runs with overwrite false, so a file that
												// appears at the chosen name between the check and
												// the copy makes Copy throw, and the source stays.
												// If this delete throws, the copy remains at the
												// destination, the source also stays, and the catch
												// sets BadTransport.
												System.IO.File.Delete(fileInfo.FullName);
                                                // The log line names Destpath and TmpFileNm, which
                                                // includes any numbered suffix but never the prefix.
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                // Cntr and n advance together, and only here, after
                                                // both the copy and the delete have succeeded.
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											// Any exception for this file shows a box, writes the
											// full source path and the message to the error log,
											// sets BadTransport and breaks. The rest of this
											// folder stays in the holding folder, and later
											// folders still run.
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("UserSelect Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										// A missing query path ends this folder and sets
										// BadTransport. QueryChoice keeps its value, so the next
										// folder goes straight to the same path without the
										// dialog.
										WriteErrorLog("UserSelect Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
									
									// The reset only happens after a successful copy or a
									// small-file delete, because both error paths above break
									// first. After an error QueryChoice is still 1, so the next
									// folder skips the dialog and sends its first file to the same
									// Destpath.
									QueryChoice = -1;
								}  // end if QueryChoice 1
								// Yes leaves QueryChoice at 2, so no further dialog appears in this
								// run. Every remaining file in this and all later folders goes to
								// the same Destpath.
								if (QueryChoice == 2)
								{
									// Destpath is checked again for each file. If the chosen
									// folder vanishes midway, this branch breaks with BadTransport
									// set, and with QueryChoice still 2 each later folder reports
									// the same missing path at its first unlocked file.
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to UserSelect Dest Fld
											tsLabel1.Text = "Transporting UserSelect " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											// Small files are deleted here as in the one-file
											// branch. The choice stays 2, so the next file still
											// skips the dialog.
											if (fileInfo.Length < 2049)
											{
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												// The source is deleted after the copy, as in the
												// one-file branch. With QueryChoice left at 2, the
												// next file goes to the same Destpath without a
												// question.
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("UserSelect Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("UserSelect Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
								}  // end if QueryChoice 2
							}
							else
							{
								// With Query off, each file goes to this folder's own configured
								// destination, which is checked before every file. The dialog and
								// QueryChoice play no part in this branch.
								if (System.IO.Directory.Exists(UserSelectDestFld))
								{
									// Query is off
                                    try
                                    {
                                        // move file to UserSelect Dest Fld
                                        tsLabel1.Text = "Transporting UserSelect " + n.ToString() + " of " + files.Count.ToString();
                                        tsProgbar.Value = n;
                                        PauseApp(500);

                                        if (fileInfo.Length < 2049)
                                        {
                                            System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                        }
                                        else
                                        {
                                            // The prefix rule is the same as in the query
                                            // branches: the target name is prefix, hyphen, file
                                            // name, and any clash number goes after the hyphen.
                                            if (FileNamePrefix != "")
                                            {
                                                if (System.IO.File.Exists(UserSelectDestFld + FileNamePrefix + "-" + TmpFileNm))
                                                {
                                                    while (System.IO.File.Exists(UserSelectDestFld + FileNamePrefix + "-" + TmpFileNm))
                                                    {
                                                        SameName++;
                                                        TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                    }
                                                }
                                                // copy with filename prefix to Dest Fld
                                                System.IO.File.Copy(fileInfo.FullName, UserSelectDestFld + FileNamePrefix + "-" + TmpFileNm, false);
                                            }
                                            else
                                            {
                                                if (System.IO.File.Exists(UserSelectDestFld + TmpFileNm))
                                                {
                                                    while (System.IO.File.Exists(UserSelectDestFld + TmpFileNm))
                                                    {
                                                        SameName++;
                                                        TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                    }
                                                }
                                                // copy as is to Dest Fld
                                                System.IO.File.Copy(fileInfo.FullName, UserSelectDestFld + TmpFileNm, false);
                                            }

                                            // The delete comes after the copy. If the copy throws,
                                            // the source stays and the catch below ends this
                                            // folder.
                                            System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + UserSelectDestFld);
                                            Cntr++;
                                            n++;
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        WriteErrorLog("Error Transporting " + fileInfo.FullName);
                                        WriteErrorLog("Error = " + exc.Message);
                                        BadTransport = true;
                                        break;
                                    }
								}
								else
								{
									// A missing destination folder is reported at the first
									// unlocked file and ends this folder's loop, leaving every
									// remaining file in place. BadTransport then lets the retry
									// timer start at the end of the pass when RetryInterval is
									// above zero.
									MessageBox.Show("UserSelect Files Not Transported - UserSelect Destination Folder Not Found!", "DssExtractorPro Transport Error",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("UserSelect Files Not Transported - UserSelect Destination Folder Not Found!");
									BadTransport = true;
									break;
								}
							}  // end if query off
						}  // end if not file locked
					}  // end foreach
				}  // end if UserSelect Tmp Fld Exists

				// Grundig
				if (System.IO.Directory.Exists(GrundigTmp))
				{
					// Same steps as the UserSelect block, applied to GrundigTmp. QueryChoice arrives
					// with whatever value the UserSelect block left.
					System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(GrundigTmp);
					// A fresh list and a fresh counter n are built for this folder. Destpath,
					// QueryChoice, Cntr and BadTransport carry over from the first folder.
					List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
					files.AddRange(dir.GetFiles());
					// This filter has five extensions and no .m4a, so an .m4a file left in this
					// folder is not moved by this method.
					files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav"));
					int fileCount = files.Count;
					
					// Maximum is set to this folder's count. The label reads n of files.Count, so
					// both restart from this folder's own numbers.
					tsProgbar.Maximum = fileCount;
					int n = 1;
					tsProgbar.Visible = true;
					
					foreach (System.IO.FileInfo fileInfo in files)
					{
						int TryCnt = 0;
						bool FileLocked = false;
						TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
						FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
						FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

						SameName = 0;

                        // A file skipped after 100 lock checks is still part of Maximum, so with
                        // any skipped file the bar ends short of full for this folder.
                        while (IsFileLocked(fileInfo)){
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100){
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                break;
                            }
                        }

						if (!FileLocked)
						{
							// Query mode is read again for each file. With it on, the dialog
							// answer held over from the first folder decides what happens here.
							if (Query == "true")
							{
								// haveQuery is tested in every folder, so without query paths the
								// same error box appears once for each folder that holds an
								// unlocked audio file.
								if (!haveQuery)
								{
									WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
									break;
								}
								// QueryChoice is not reset between folders. After Yes in an earlier
								// folder no dialog appears here, and after Cancel the loop ends at
								// this folder's first unlocked file.
								if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
								{
									// The dialog is built only while QueryChoice is -1: before any
									// answer in this run, or after a one-file OK has reset it.
									QueryForm frmQuery = new QueryForm();
									frmQuery.cbQueryName.Items.Add(QueryName1);
									if ((QueryName2 != "") && (QueryPath2 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName2);
									}
									if ((QueryName3 != "") && (QueryPath3 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName3);
									}
									if ((QueryName4 != "") && (QueryPath4 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName4);
									}
									if ((QueryName5 != "") && (QueryPath5 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName5);
									}
									if ((QueryName6 != "") && (QueryPath6 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName6);
									}
									if ((QueryName7 != "") && (QueryPath7 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName7);
									}
									if ((QueryName8 != "") && (QueryPath8 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName8);
									}
                                    frmQuery.Text = TmpFileNm;
									DialogResult resQuery = frmQuery.ShowDialog();
									if (resQuery == DialogResult.Cancel)
									{
										QueryChoice = 0;
									}
									if (resQuery == DialogResult.OK)
									{
										QueryChoice = 1;
									}
									if (resQuery == DialogResult.Yes)
									{
										QueryChoice = 2;
									}
									switch (frmQuery.QueryIndex)
									{
										case 1:
											Destpath = QueryPath1;
											break;
										case 2:
											Destpath = QueryPath2;
											break;
										case 3:
											Destpath = QueryPath3;
											break;
										case 4:
											Destpath = QueryPath4;
											break;
										case 5:
											Destpath = QueryPath5;
											break;
										case 6:
											Destpath = QueryPath6;
											break;
										case 7:
											Destpath = QueryPath7;
											break;
										case 8:
											Destpath = QueryPath8;
											break;
									}
									frmQuery.Close();
                                    frmQuery.Dispose();
								}
								if (QueryChoice == 0)
								{
									break;
								}
								// One-file mode: after this file is moved or deleted, the choice
								// goes back to -1, so the next file in this folder brings the
								// dialog up again.
								if (QueryChoice == 1)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Grundig Dest Fld
											tsLabel1.Text = "Transporting Grundig " + n.ToString() + " of " + files.Count.ToString();
											// The label and the bar show n, not the list position,
											// so deleted small files and skipped locked files do
											// not count as progress.
											tsProgbar.Value = n;
											PauseApp(500);
											
											// The 2049-byte rule applies in every branch of every
											// folder, with or without Query, so a file this small
											// never reaches any destination.
											if (fileInfo.Length < 2049)
											{
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														// The numbered name stays in TmpFileNm for this
														// file's copy and log line only. The next file
														// rebuilds it from its own name.
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												// The delete follows the copy, so a copy that throws
												// leaves the source in this folder to be tried again
												// in a later pass.
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Grundig Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Grundig Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
									
									QueryChoice = -1;
								}  // end if QueryChoice 1
								// Keep-going mode handles each file exactly like the one-file
								// branch. The only difference is that QueryChoice is left at 2
								// afterwards.
								if (QueryChoice == 2)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Grundig Dest Fld
											tsLabel1.Text = "Transporting Grundig " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											if (fileInfo.Length < 2049)
											{
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Grundig Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Grundig Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
								}  // end if QueryChoice 2
							}
							else
							{
								// With Query off, the file goes to this folder's own configured
								// destination, and QueryChoice is not read in this branch at all.
								if (System.IO.Directory.Exists(GrundigDestFld))
								{
                                    try
                                    {
                                        // move file to Grundig Dest Fld
                                        tsLabel1.Text = "Transporting Grundig " + n.ToString() + " of " + files.Count.ToString();
                                        tsProgbar.Value = n;
                                        PauseApp(500);

                                        // The small-file check comes before the prefix logic, so
                                        // the prefix only ever applies to files that are copied.
                                        if (fileInfo.Length < 2049)
                                        {
                                            System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                        }
                                        else
                                        {
                                            if (FileNamePrefix != "")
                                            {
                                                if (System.IO.File.Exists(GrundigDestFld + FileNamePrefix + "-" + TmpFileNm))
                                                {
                                                    while (System.IO.File.Exists(GrundigDestFld + FileNamePrefix + "-" + TmpFileNm))
                                                    {
                                                        SameName++;
                                                        TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                    }
                                                }
                                                // copy with filename prefix to Dest Fld
                                                System.IO.File.Copy(fileInfo.FullName, GrundigDestFld + FileNamePrefix + "-" + TmpFileNm, false);
                                            }
                                            else
                                            {
                                                if (System.IO.File.Exists(GrundigDestFld + TmpFileNm))
                                                {
                                                    while (System.IO.File.Exists(GrundigDestFld + TmpFileNm))
                                                    {
                                                        SameName++;
                                                        TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                    }
                                                }
                                                // copy as is to Dest Fld
                                                System.IO.File.Copy(fileInfo.FullName, GrundigDestFld + TmpFileNm, false);
                                            }

                                            // The file is logged as transported only after both
                                            // the copy and the source delete have succeeded.
                                            System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + GrundigDestFld);
                                            Cntr++;
                                            n++;
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        WriteErrorLog("Error Transporting " + fileInfo.FullName);
                                        WriteErrorLog("Error = " + exc.Message);
                                        BadTransport = true;
                                        break;
                                    }
								}
								else
								{
									// The message names the folder's own destination setting
									// rather than a query path. The break leaves the rest of this
									// folder in place.
									MessageBox.Show("Grundig Files Not Transported - Grundig Destination Folder Not Found!", "DssExtractorPro Transport Error",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Grundig Files Not Transported - Grundig Destination Folder Not Found!");
									BadTransport = true;
									break;
								}
							}  // end if query off
						}  // end if not file locked
					}  // end foreach
				}  // end if Grundig Tmp Fld Exists

				// Olympus FolderA
				if (System.IO.Directory.Exists(OlyFldATmp))
				{
					// Folders A to G follow the same steps. Each has its own holding folder, its
					// own status label text and its own destination field, one per letter.
					System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(OlyFldATmp);
					List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
					files.AddRange(dir.GetFiles());
					// Like the second folder, folders A to G use the five-extension filter without
					// .m4a.
					files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav"));
					int fileCount = files.Count;
					
					tsProgbar.Maximum = fileCount;
					int n = 1;
					tsProgbar.Visible = true;
					
					foreach (System.IO.FileInfo fileInfo in files)
					{
						int TryCnt = 0;
						bool FileLocked = false;
						TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
						FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
						FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

						SameName = 0;

                        while (IsFileLocked(fileInfo)){
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100){
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                break;
                            }
                        }

						if (!FileLocked)
						{
							if (Query == "true")
							{
								if (!haveQuery)
								{
									WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
									break;
								}
								// Shown only while QueryChoice is -1; a Yes or Cancel from UserSelect
								// or Grundig suppresses it here.
								if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
								{
									// Only the query names and the file name reach the dialog.
									// Which holding folder the file comes from is not passed to
									// it.
									QueryForm frmQuery = new QueryForm();
									frmQuery.cbQueryName.Items.Add(QueryName1);
									if ((QueryName2 != "") && (QueryPath2 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName2);
									}
									if ((QueryName3 != "") && (QueryPath3 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName3);
									}
									if ((QueryName4 != "") && (QueryPath4 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName4);
									}
									if ((QueryName5 != "") && (QueryPath5 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName5);
									}
									if ((QueryName6 != "") && (QueryPath6 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName6);
									}
									if ((QueryName7 != "") && (QueryPath7 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName7);
									}
									if ((QueryName8 != "") && (QueryPath8 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName8);
									}
                                    frmQuery.Text = TmpFileNm;
									DialogResult resQuery = frmQuery.ShowDialog();
									if (resQuery == DialogResult.Cancel)
									{
										QueryChoice = 0;
									}
									if (resQuery == DialogResult.OK)
									{
										QueryChoice = 1;
									}
									if (resQuery == DialogResult.Yes)
									{
										QueryChoice = 2;
									}
									switch (frmQuery.QueryIndex)
									{
										case 1:
											Destpath = QueryPath1;
											break;
										case 2:
											Destpath = QueryPath2;
											break;
										case 3:
											Destpath = QueryPath3;
											break;
										case 4:
											Destpath = QueryPath4;
											break;
										case 5:
											Destpath = QueryPath5;
											break;
										case 6:
											Destpath = QueryPath6;
											break;
										case 7:
											Destpath = QueryPath7;
											break;
										case 8:
											Destpath = QueryPath8;
											break;
									}
									frmQuery.Close();
                                    frmQuery.Dispose();
								}
								if (QueryChoice == 0)
								{
									break;
								}
								// In one-file mode each file can go to a different query path,
								// because Destpath is replaced by each new answer.
								if (QueryChoice == 1)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDA " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											// In folders A to G and in the last folder, the log
											// line comes before the delete. So if the delete
											// throws, the system log already reports the deletion
											// and the catch then adds its error lines.
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												// The same prefix applies to every folder and every
												// destination; it is not chosen per folder.
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												// Copy and delete are separate steps, so for a
												// moment the file exists in both places, and a
												// failure between them leaves both copies.
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
									
									QueryChoice = -1;
								}  // end if QueryChoice 1
								// With an earlier Yes, folder A's files go straight to the
								// remembered Destpath, and its existence is still checked for each
								// file.
								if (QueryChoice == 2)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDA " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
								}  // end if QueryChoice 2
							}
							else
							{
								// With Query off, folder A's files go to the destination set for
								// folder A, which is checked before each file.
								if (System.IO.Directory.Exists(OlympusDestFldA))
								{
									try
									{
										// move file to Olympus Dest Fld
										tsLabel1.Text = "Transporting DSS_FLDA " + n.ToString() + " of " + files.Count.ToString();
										tsProgbar.Value = n;
										PauseApp(500);
										
										// The size test uses the length in bytes: a 2048-byte file
										// is deleted, and a 2049-byte file is copied.
										if (fileInfo.Length < 2049)
										{
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            System.IO.File.Delete(fileInfo.FullName);
                                        }
										else
										{
											if (FileNamePrefix != "")
											{
												if (System.IO.File.Exists(OlympusDestFldA + FileNamePrefix + "-" + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldA + FileNamePrefix + "-" + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy with filename prefix to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldA + FileNamePrefix + "-" + TmpFileNm, false);
											}
											else
											{
												if (System.IO.File.Exists(OlympusDestFldA + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldA + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy as is to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldA + TmpFileNm, false);
											}
											
											// Cntr and n are raised only after this delete
											// succeeds, so the counters never include a file that
											// is still in the holding folder.
											System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + OlympusDestFldA);
                                            Cntr++;
											n++;
										}
									}
									catch (Exception exc)
									{
										MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Error Transporting " + fileInfo.FullName);
										WriteErrorLog("Error = " + exc.Message);
										BadTransport = true;
										break;
									}
								}
								else
								{
									// A missing destination for folder A stops folder A only;
									// folder B and the rest still run.
									MessageBox.Show("Olympus Files Not Transported - Olympus Destination FolderA Not Found!", "DssExtractorPro Transport Error",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Olympus Files Not Transported - Olympus Destination FolderA Not Found!");
									BadTransport = true;
									break;
								}
							}  // end if query off
						}  // end if not file locked
					}  // end foreach
				}  // end if Olympus A Tmp Fld Exists

				// Olympus FolderB
				if (System.IO.Directory.Exists(OlyFldBTmp))
				{
					System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(OlyFldBTmp);
					List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
					files.AddRange(dir.GetFiles());
					// Folder B starts with its own listing, while QueryChoice and Destpath from
					// earlier folders still apply.
					files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav"));
					int fileCount = files.Count;
					
					tsProgbar.Maximum = fileCount;
					int n = 1;
					tsProgbar.Visible = true;
					
					foreach (System.IO.FileInfo fileInfo in files)
					{
						int TryCnt = 0;
						bool FileLocked = false;
						TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
						FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
						FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

						SameName = 0;

                        // Each locked file gets its own 100 checks, so three locked files in a row
                        // can cost three full waits before the next file is reached.
                        while (IsFileLocked(fileInfo)){
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100){
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                break;
                            }
                        }

						if (!FileLocked)
						{
							if (Query == "true")
							{
								if (!haveQuery)
								{
									WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
									break;
								}
								// QueryChoice carries over from folder A and earlier, as in every
								// later folder.
								if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
								{
									// A question raised in folder B lists the same query slots as
									// before, because the slot fields are read again each time the
									// dialog is built.
									QueryForm frmQuery = new QueryForm();
									frmQuery.cbQueryName.Items.Add(QueryName1);
									if ((QueryName2 != "") && (QueryPath2 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName2);
									}
									if ((QueryName3 != "") && (QueryPath3 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName3);
									}
									if ((QueryName4 != "") && (QueryPath4 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName4);
									}
									if ((QueryName5 != "") && (QueryPath5 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName5);
									}
									if ((QueryName6 != "") && (QueryPath6 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName6);
									}
									if ((QueryName7 != "") && (QueryPath7 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName7);
									}
									if ((QueryName8 != "") && (QueryPath8 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName8);
									}
                                    frmQuery.Text = TmpFileNm;
									DialogResult resQuery = frmQuery.ShowDialog();
									if (resQuery == DialogResult.Cancel)
									{
										QueryChoice = 0;
									}
									if (resQuery == DialogResult.OK)
									{
										QueryChoice = 1;
									}
									if (resQuery == DialogResult.Yes)
									{
										QueryChoice = 2;
									}
									switch (frmQuery.QueryIndex)
									{
										case 1:
											Destpath = QueryPath1;
											break;
										case 2:
											Destpath = QueryPath2;
											break;
										case 3:
											Destpath = QueryPath3;
											break;
										case 4:
											Destpath = QueryPath4;
											break;
										case 5:
											Destpath = QueryPath5;
											break;
										case 6:
											Destpath = QueryPath6;
											break;
										case 7:
											Destpath = QueryPath7;
											break;
										case 8:
											Destpath = QueryPath8;
											break;
									}
									frmQuery.Close();
                                    frmQuery.Dispose();
								}
								if (QueryChoice == 0)
								{
									break;
								}
								// OK here sends only this one file to the chosen path, and the
								// next file in folder B is asked about again.
								if (QueryChoice == 1)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDB " + n.ToString() + " of " + files.Count.ToString();
											// The label and the bar both show n against folder B's
											// own count, starting again at 1.
											tsProgbar.Value = n;
											PauseApp(500);
											
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												// The prefix is only tested against the empty
												// string, so any other prefix, even one made of
												// spaces, is added together with its hyphen.
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												// After the delete the source is gone from folder B,
												// so a later pass will not see this file again.
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
									
									QueryChoice = -1;
								}  // end if QueryChoice 1
								// In keep-going mode folder B is emptied into one path without
								// further questions, unless a copy fails or the path goes missing.
								if (QueryChoice == 2)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDB " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
								}  // end if QueryChoice 2
							}
							else
							{
								// With Query off, folder B's files go to the destination set for
								// folder B.
								if (System.IO.Directory.Exists(OlympusDestFldB))
								{
									try
									{
										// move file to Olympus Dest Fld
										tsLabel1.Text = "Transporting DSS_FLDB " + n.ToString() + " of " + files.Count.ToString();
										tsProgbar.Value = n;
										PauseApp(500);
										
										// A deleted small file leaves no other record than this
										// system log line.
										if (fileInfo.Length < 2049)
										{
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            System.IO.File.Delete(fileInfo.FullName);
                                        }
										else
										{
											if (FileNamePrefix != "")
											{
												if (System.IO.File.Exists(OlympusDestFldB + FileNamePrefix + "-" + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldB + FileNamePrefix + "-" + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy with filename prefix to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldB + FileNamePrefix + "-" + TmpFileNm, false);
											}
											else
											{
												if (System.IO.File.Exists(OlympusDestFldB + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldB + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy as is to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldB + TmpFileNm, false);
											}
											
											// For every copied file, the delete and then the log
											// line come after the copy, in that order.
											System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + OlympusDestFldB);
                                            Cntr++;
											n++;
										}
									}
									catch (Exception exc)
									{
										MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Error Transporting " + fileInfo.FullName);
										WriteErrorLog("Error = " + exc.Message);
										BadTransport = true;
										break;
									}
								}
								else
								{
									// This break ends folder B's loop. BadTransport then arms the
									// retry timer at the end of the pass if RetryInterval is above
									// zero.
									MessageBox.Show("Olympus Files Not Transported - Olympus Destination FolderB Not Found!", "DssExtractorPro Transport Error",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Olympus Files Not Transported - Olympus Destination FolderB Not Found!");
									BadTransport = true;
									break;
								}
							}  // end if query off
						}  // end if not file locked
					}  // end foreach
				}  // end if Olympus B Tmp Fld Exists

				// Olympus FolderC
				if (System.IO.Directory.Exists(OlyFldCTmp))
				{
					System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(OlyFldCTmp);
					List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
					files.AddRange(dir.GetFiles());
					// Folder C uses the same five-extension filter, so files with other extensions
					// stay in folder C.
					files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav"));
					int fileCount = files.Count;
					
					tsProgbar.Maximum = fileCount;
					int n = 1;
					tsProgbar.Visible = true;
					
					foreach (System.IO.FileInfo fileInfo in files)
					{
						int TryCnt = 0;
						bool FileLocked = false;
						TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
						FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
						FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

						SameName = 0;

                        // The wait runs only while the file is locked. A file that unlocks on the
                        // fifth check goes on after four pauses.
                        while (IsFileLocked(fileInfo)){
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100){
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                break;
                            }
                        }

						if (!FileLocked)
						{
							if (Query == "true")
							{
								if (!haveQuery)
								{
									WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
									break;
								}
								if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
								{
									QueryForm frmQuery = new QueryForm();
									frmQuery.cbQueryName.Items.Add(QueryName1);
									if ((QueryName2 != "") && (QueryPath2 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName2);
									}
									if ((QueryName3 != "") && (QueryPath3 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName3);
									}
									if ((QueryName4 != "") && (QueryPath4 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName4);
									}
									if ((QueryName5 != "") && (QueryPath5 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName5);
									}
									if ((QueryName6 != "") && (QueryPath6 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName6);
									}
									if ((QueryName7 != "") && (QueryPath7 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName7);
									}
									if ((QueryName8 != "") && (QueryPath8 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName8);
									}
                                    frmQuery.Text = TmpFileNm;
									// While the dialog is open the pass is on hold, and the files
									// still waiting in folder C are not checked for locks until it
									// closes.
									DialogResult resQuery = frmQuery.ShowDialog();
									if (resQuery == DialogResult.Cancel)
									{
										QueryChoice = 0;
									}
									if (resQuery == DialogResult.OK)
									{
										QueryChoice = 1;
									}
									if (resQuery == DialogResult.Yes)
									{
										QueryChoice = 2;
									}
									switch (frmQuery.QueryIndex)
									{
										case 1:
											Destpath = QueryPath1;
											break;
										case 2:
											Destpath = QueryPath2;
											break;
										case 3:
											Destpath = QueryPath3;
											break;
										case 4:
											Destpath = QueryPath4;
											break;
										case 5:
											Destpath = QueryPath5;
											break;
										case 6:
											Destpath = QueryPath6;
											break;
										case 7:
											Destpath = QueryPath7;
											break;
										case 8:
											Destpath = QueryPath8;
											break;
									}
									frmQuery.Close();
                                    frmQuery.Dispose();
								}
								if (QueryChoice == 0)
								{
									break;
								}
								// In folder C, a one-file OK is followed by a fresh question for
								// the next file, with that file's name in the title.
								if (QueryChoice == 1)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDC " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											// Small files in folder C are also deleted in one-file
											// mode, and the reset to -1 below still runs after
											// them.
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												// Example with prefix X and source note.ds2: if
												// X-note.ds2 and X-note+1.ds2 both exist, SameName
												// goes to 1, then 2. The copy is written as
												// X-note+2.ds2, and the log line reads note+2.ds2.
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												// If the copy succeeded but this delete throws,
												// folder C keeps the source while the destination
												// already holds the copy.
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
									
									QueryChoice = -1;
								}  // end if QueryChoice 1
								// Keep-going mode in folder C uses the Destpath chosen with the
								// last Yes, which may come from an earlier folder.
								if (QueryChoice == 2)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDC " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
								}  // end if QueryChoice 2
							}
							else
							{
								// With Query off, folder C's files go to the destination set for
								// folder C.
								if (System.IO.Directory.Exists(OlympusDestFldC))
								{
									try
									{
										// move file to Olympus Dest Fld
										tsLabel1.Text = "Transporting DSS_FLDC " + n.ToString() + " of " + files.Count.ToString();
										tsProgbar.Value = n;
										PauseApp(500);
										
										if (fileInfo.Length < 2049)
										{
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            System.IO.File.Delete(fileInfo.FullName);
                                        }
										else
										{
											// Without a prefix the file keeps its own name at the
											// destination unless that name is already taken.
											if (FileNamePrefix != "")
											{
												if (System.IO.File.Exists(OlympusDestFldC + FileNamePrefix + "-" + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldC + FileNamePrefix + "-" + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy with filename prefix to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldC + FileNamePrefix + "-" + TmpFileNm, false);
											}
											else
											{
												if (System.IO.File.Exists(OlympusDestFldC + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldC + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy as is to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldC + TmpFileNm, false);
											}
											
											System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + OlympusDestFldC);
                                            Cntr++;
											n++;
										}
									}
									catch (Exception exc)
									{
										MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Error Transporting " + fileInfo.FullName);
										WriteErrorLog("Error = " + exc.Message);
										BadTransport = true;
										break;
									}
								}
								else
								{
									// The box and the log name folder C's destination. Folders D
									// to G and the last folder still run afterwards.
									MessageBox.Show("Olympus Files Not Transported - Olympus Destination FolderC Not Found!", "DssExtractorPro Transport Error",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Olympus Files Not Transported - Olympus Destination FolderC Not Found!");
									BadTransport = true;
									break;
								}
							}  // end if query off
						}  // end if not file locked
					}  // end foreach
				}  // end if Olympus C Tmp Fld Exists

				// Olympus FolderD
				if (System.IO.Directory.Exists(OlyFldDTmp))
				{
					System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(OlyFldDTmp);
					List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
					files.AddRange(dir.GetFiles());
					// Folder D is listed only after folders A to C are done, so files that reach
					// it while those folders run are included.
					files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav"));
					int fileCount = files.Count;
					
					tsProgbar.Maximum = fileCount;
					int n = 1;
					tsProgbar.Visible = true;
					
					foreach (System.IO.FileInfo fileInfo in files)
					{
						int TryCnt = 0;
						bool FileLocked = false;
						TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
						FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
						FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

						SameName = 0;

                        // Apart from the dialog, this loop is the only wait whose length depends
                        // on other processes; the PauseApp(500) per file is fixed.
                        while (IsFileLocked(fileInfo)){
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100){
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                break;
                            }
                        }

						if (!FileLocked)
						{
							if (Query == "true")
							{
								if (!haveQuery)
								{
									WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
									break;
								}
								if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
								{
									QueryForm frmQuery = new QueryForm();
									frmQuery.cbQueryName.Items.Add(QueryName1);
									if ((QueryName2 != "") && (QueryPath2 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName2);
									}
									if ((QueryName3 != "") && (QueryPath3 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName3);
									}
									if ((QueryName4 != "") && (QueryPath4 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName4);
									}
									if ((QueryName5 != "") && (QueryPath5 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName5);
									}
									if ((QueryName6 != "") && (QueryPath6 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName6);
									}
									if ((QueryName7 != "") && (QueryPath7 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName7);
									}
									if ((QueryName8 != "") && (QueryPath8 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName8);
									}
                                    frmQuery.Text = TmpFileNm;
									// The result is tested against three values in turn, and at
									// most one of them can match any single result.
									DialogResult resQuery = frmQuery.ShowDialog();
									if (resQuery == DialogResult.Cancel)
									{
										QueryChoice = 0;
									}
									if (resQuery == DialogResult.OK)
									{
										QueryChoice = 1;
									}
									if (resQuery == DialogResult.Yes)
									{
										QueryChoice = 2;
									}
									switch (frmQuery.QueryIndex)
									{
										case 1:
											Destpath = QueryPath1;
											break;
										case 2:
											Destpath = QueryPath2;
											break;
										case 3:
											Destpath = QueryPath3;
											break;
										case 4:
											Destpath = QueryPath4;
											break;
										case 5:
											Destpath = QueryPath5;
											break;
										case 6:
											Destpath = QueryPath6;
											break;
										case 7:
											Destpath = QueryPath7;
											break;
										case 8:
											Destpath = QueryPath8;
											break;
									}
									frmQuery.Close();
                                    frmQuery.Dispose();
								}
								if (QueryChoice == 0)
								{
									break;
								}
								// One-file mode in folder D works as in earlier folders. An error
								// here leaves QueryChoice at 1 for folder E.
								if (QueryChoice == 1)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDD " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											// An empty file of 0 bytes also passes this test and
											// is deleted.
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												// The copy and the delete throw into the same catch,
												// so the box title does not say which step failed;
												// the message text does.
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
									
									QueryChoice = -1;
								}  // end if QueryChoice 1
								// Keep-going mode in folder D: no dialog, and the same Destpath
								// for each file.
								if (QueryChoice == 2)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDD " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
								}  // end if QueryChoice 2
							}
							else
							{
								// With Query off, folder D's files go to the destination set for
								// folder D.
								if (System.IO.Directory.Exists(OlympusDestFldD))
								{
									try
									{
										// move file to Olympus Dest Fld
										tsLabel1.Text = "Transporting DSS_FLDD " + n.ToString() + " of " + files.Count.ToString();
										tsProgbar.Value = n;
										PauseApp(500);
										
										if (fileInfo.Length < 2049)
										{
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            System.IO.File.Delete(fileInfo.FullName);
                                        }
										else
										{
											if (FileNamePrefix != "")
											{
												if (System.IO.File.Exists(OlympusDestFldD + FileNamePrefix + "-" + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldD + FileNamePrefix + "-" + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy with filename prefix to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldD + FileNamePrefix + "-" + TmpFileNm, false);
											}
											else
											{
												if (System.IO.File.Exists(OlympusDestFldD + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldD + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy as is to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldD + TmpFileNm, false);
											}
											
											// Cntr keeps growing across folders, while n is folder
											// D's own counter and started from 1.
											System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + OlympusDestFldD);
                                            Cntr++;
											n++;
										}
									}
									catch (Exception exc)
									{
										MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Error Transporting " + fileInfo.FullName);
										WriteErrorLog("Error = " + exc.Message);
										BadTransport = true;
										break;
									}
								}
								else
								{
									// This ends folder D only; folders E to G and the last folder
									// still run.
									MessageBox.Show("Olympus Files Not Transported - Olympus Destination FolderD Not Found!", "DssExtractorPro Transport Error",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Olympus Files Not Transported - Olympus Destination FolderD Not Found!");
									BadTransport = true;
									break;
								}
							}  // end if query off
						}  // end if not file locked
					}  // end foreach
				}  // end if Olympus D Tmp Fld Exists

				// Olympus FolderE
				if (System.IO.Directory.Exists(OlyFldETmp))
				{
					System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(OlyFldETmp);
					List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
					files.AddRange(dir.GetFiles());
					// Like every folder after the first, folder E's filter leaves .m4a files
					// behind.
					files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav"));
					int fileCount = files.Count;
					
					tsProgbar.Maximum = fileCount;
					int n = 1;
					tsProgbar.Visible = true;
					
					foreach (System.IO.FileInfo fileInfo in files)
					{
						int TryCnt = 0;
						bool FileLocked = false;
						TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
						FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
						FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

						SameName = 0;

                        // A locked file in folder E gets the same 100 checks. The log line names
                        // only the file, not the folder it sits in.
                        while (IsFileLocked(fileInfo)){
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100){
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                break;
                            }
                        }

						if (!FileLocked)
						{
							if (Query == "true")
							{
								if (!haveQuery)
								{
									WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
									break;
								}
								if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
								{
									QueryForm frmQuery = new QueryForm();
									frmQuery.cbQueryName.Items.Add(QueryName1);
									if ((QueryName2 != "") && (QueryPath2 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName2);
									}
									if ((QueryName3 != "") && (QueryPath3 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName3);
									}
									if ((QueryName4 != "") && (QueryPath4 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName4);
									}
									if ((QueryName5 != "") && (QueryPath5 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName5);
									}
									if ((QueryName6 != "") && (QueryPath6 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName6);
									}
									if ((QueryName7 != "") && (QueryPath7 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName7);
									}
									if ((QueryName8 != "") && (QueryPath8 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName8);
									}
                                    frmQuery.Text = TmpFileNm;
									// The answer given here is stored for the rest of the run, not
									// just for folder E.
									DialogResult resQuery = frmQuery.ShowDialog();
									if (resQuery == DialogResult.Cancel)
									{
										QueryChoice = 0;
									}
									if (resQuery == DialogResult.OK)
									{
										QueryChoice = 1;
									}
									if (resQuery == DialogResult.Yes)
									{
										QueryChoice = 2;
									}
									switch (frmQuery.QueryIndex)
									{
										case 1:
											Destpath = QueryPath1;
											break;
										case 2:
											Destpath = QueryPath2;
											break;
										case 3:
											Destpath = QueryPath3;
											break;
										case 4:
											Destpath = QueryPath4;
											break;
										case 5:
											Destpath = QueryPath5;
											break;
										case 6:
											Destpath = QueryPath6;
											break;
										case 7:
											Destpath = QueryPath7;
											break;
										case 8:
											Destpath = QueryPath8;
											break;
									}
									frmQuery.Close();
                                    frmQuery.Dispose();
								}
								if (QueryChoice == 0)
								{
									break;
								}
								// With OK, folder E's current file goes to the path just chosen,
								// and the following file is asked about again.
								if (QueryChoice == 1)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDE " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											// Small files in folder E are deleted whichever query
											// path was chosen.
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															// Only the last extension is split off, so a.b.wav
															// becomes a.b+1.wav on a clash, with the plus sign
															// placed just before the extension.
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												// The source in folder E is removed only after its
												// copy exists at the destination.
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
									
									QueryChoice = -1;
								}  // end if QueryChoice 1
								// With QueryChoice at 2, every remaining file of folder E goes to
								// one Destpath.
								if (QueryChoice == 2)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDE " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
								}  // end if QueryChoice 2
							}
							else
							{
								// With Query off, folder E's files go to the destination set for
								// folder E.
								if (System.IO.Directory.Exists(OlympusDestFldE))
								{
									try
									{
										// move file to Olympus Dest Fld
										tsLabel1.Text = "Transporting DSS_FLDE " + n.ToString() + " of " + files.Count.ToString();
										tsProgbar.Value = n;
										PauseApp(500);
										
										// The same 2049-byte test applies with Query off.
										if (fileInfo.Length < 2049)
										{
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            System.IO.File.Delete(fileInfo.FullName);
                                        }
										else
										{
											if (FileNamePrefix != "")
											{
												if (System.IO.File.Exists(OlympusDestFldE + FileNamePrefix + "-" + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldE + FileNamePrefix + "-" + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy with filename prefix to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldE + FileNamePrefix + "-" + TmpFileNm, false);
											}
											else
											{
												if (System.IO.File.Exists(OlympusDestFldE + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldE + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy as is to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldE + TmpFileNm, false);
											}
											
											// After this delete, Cntr and n move on for folder E.
											System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + OlympusDestFldE);
                                            Cntr++;
											n++;
										}
									}
									catch (Exception exc)
									{
										MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Error Transporting " + fileInfo.FullName);
										WriteErrorLog("Error = " + exc.Message);
										BadTransport = true;
										break;
									}
								}
								else
								{
									// This ends folder E's loop and marks the pass for a retry.
									MessageBox.Show("Olympus Files Not Transported - Olympus Destination FolderE Not Found!", "DssExtractorPro Transport Error",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Olympus Files Not Transported - Olympus Destination FolderE Not Found!");
									BadTransport = true;
									break;
								}
							}  // end if query off
						}  // end if not file locked
					}  // end foreach
				}  // end if Olympus E Tmp Fld Exists

				// Olympus FolderF
				if (System.IO.Directory.Exists(OlyFldFTmp))
				{
					System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(OlyFldFTmp);
					List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
					files.AddRange(dir.GetFiles());
					// Folder F lists its files once, when its block starts.
					files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav"));
					int fileCount = files.Count;
					
					tsProgbar.Maximum = fileCount;
					int n = 1;
					tsProgbar.Visible = true;
					
					foreach (System.IO.FileInfo fileInfo in files)
					{
						int TryCnt = 0;
						bool FileLocked = false;
						TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
						FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
						FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

						SameName = 0;

                        // A lock on one file in folder F does not hold up the files after it
                        // beyond its own 100 checks.
                        while (IsFileLocked(fileInfo)){
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100){
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                break;
                            }
                        }

						if (!FileLocked)
						{
							if (Query == "true")
							{
								if (!haveQuery)
								{
									WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
									break;
								}
								// With no answer held, the first unlocked file of folder F raises
								// the dialog.
								if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
								{
									QueryForm frmQuery = new QueryForm();
									frmQuery.cbQueryName.Items.Add(QueryName1);
									if ((QueryName2 != "") && (QueryPath2 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName2);
									}
									if ((QueryName3 != "") && (QueryPath3 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName3);
									}
									if ((QueryName4 != "") && (QueryPath4 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName4);
									}
									if ((QueryName5 != "") && (QueryPath5 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName5);
									}
									if ((QueryName6 != "") && (QueryPath6 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName6);
									}
									if ((QueryName7 != "") && (QueryPath7 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName7);
									}
									if ((QueryName8 != "") && (QueryPath8 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName8);
									}
                                    frmQuery.Text = TmpFileNm;
									// The title shows folder F's file, and the answer is kept for
									// the rest of the run.
									DialogResult resQuery = frmQuery.ShowDialog();
									if (resQuery == DialogResult.Cancel)
									{
										QueryChoice = 0;
									}
									if (resQuery == DialogResult.OK)
									{
										QueryChoice = 1;
									}
									if (resQuery == DialogResult.Yes)
									{
										QueryChoice = 2;
									}
									switch (frmQuery.QueryIndex)
									{
										case 1:
											Destpath = QueryPath1;
											break;
										case 2:
											Destpath = QueryPath2;
											break;
										case 3:
											Destpath = QueryPath3;
											break;
										case 4:
											Destpath = QueryPath4;
											break;
										case 5:
											Destpath = QueryPath5;
											break;
										case 6:
											Destpath = QueryPath6;
											break;
										case 7:
											Destpath = QueryPath7;
											break;
										case 8:
											Destpath = QueryPath8;
											break;
									}
									frmQuery.Close();
                                    frmQuery.Dispose();
								}
								if (QueryChoice == 0)
								{
									break;
								}
								// OK in folder F sends just this file, then resets the choice.
								if (QueryChoice == 1)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDF " + n.ToString() + " of " + files.Count.ToString();
											// With four files where the second stays locked, the
											// label shows 1, 2, then 3 of 4, because the skipped
											// file neither shows nor advances n.
											tsProgbar.Value = n;
											PauseApp(500);
											
											// Small files are deleted in folder F too.
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												// The delete in folder F happens only after a
												// successful copy.
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
									
									QueryChoice = -1;
								}  // end if QueryChoice 1
								// Keep-going mode continues through folder F without any
								// questions.
								if (QueryChoice == 2)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDF " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
								}  // end if QueryChoice 2
							}
							else
							{
								// With Query off, folder F's files go to the destination set for
								// folder F.
								if (System.IO.Directory.Exists(OlympusDestFldF))
								{
									try
									{
										// move file to Olympus Dest Fld
										tsLabel1.Text = "Transporting DSS_FLDF " + n.ToString() + " of " + files.Count.ToString();
										tsProgbar.Value = n;
										PauseApp(500);
										
										if (fileInfo.Length < 2049)
										{
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            System.IO.File.Delete(fileInfo.FullName);
                                        }
										else
										{
											if (FileNamePrefix != "")
											{
												if (System.IO.File.Exists(OlympusDestFldF + FileNamePrefix + "-" + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldF + FileNamePrefix + "-" + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy with filename prefix to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldF + FileNamePrefix + "-" + TmpFileNm, false);
											}
											else
											{
												if (System.IO.File.Exists(OlympusDestFldF + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldF + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy as is to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldF + TmpFileNm, false);
											}
											
											// Delete, then log, then count, for each copied file
											// in folder F.
											System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + OlympusDestFldF);
                                            Cntr++;
											n++;
										}
									}
									catch (Exception exc)
									{
										MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Error Transporting " + fileInfo.FullName);
										WriteErrorLog("Error = " + exc.Message);
										BadTransport = true;
										break;
									}
								}
								else
								{
									// This ends folder F's loop and marks the pass for a retry.
									MessageBox.Show("Olympus Files Not Transported - Olympus Destination FolderF Not Found!", "DssExtractorPro Transport Error",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Olympus Files Not Transported - Olympus Destination FolderF Not Found!");
									BadTransport = true;
									break;
								}
							}  // end if query off
						}  // end if not file locked
					}  // end foreach
				}  // end if Olympus F Tmp Fld Exists

				// Olympus FolderG
				if (System.IO.Directory.Exists(OlyFldGTmp))
				{
					System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(OlyFldGTmp);
					List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
					files.AddRange(dir.GetFiles());
					// Folder G is the last lettered folder and uses the same five-extension
					// filter.
					files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav"));
					int fileCount = files.Count;
					
					tsProgbar.Maximum = fileCount;
					int n = 1;
					tsProgbar.Visible = true;
					
					foreach (System.IO.FileInfo fileInfo in files)
					{
						int TryCnt = 0;
						bool FileLocked = false;
						TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
						FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
						FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

						SameName = 0;

                        // Folder G's lock wait matches the earlier folders: 100 checks, then the
                        // file is skipped.
                        while (IsFileLocked(fileInfo)){
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100){
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                break;
                            }
                        }

						if (!FileLocked)
						{
							if (Query == "true")
							{
								if (!haveQuery)
								{
									WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
									MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
									break;
								}
								// A Cancel or Yes given in any earlier folder means no dialog
								// appears for folder G.
								if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
								{
									QueryForm frmQuery = new QueryForm();
									frmQuery.cbQueryName.Items.Add(QueryName1);
									if ((QueryName2 != "") && (QueryPath2 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName2);
									}
									if ((QueryName3 != "") && (QueryPath3 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName3);
									}
									if ((QueryName4 != "") && (QueryPath4 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName4);
									}
									if ((QueryName5 != "") && (QueryPath5 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName5);
									}
									if ((QueryName6 != "") && (QueryPath6 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName6);
									}
									if ((QueryName7 != "") && (QueryPath7 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName7);
									}
									if ((QueryName8 != "") && (QueryPath8 != ""))
									{
										frmQuery.cbQueryName.Items.Add(QueryName8);
									}
                                    frmQuery.Text = TmpFileNm;
									// The dialog for folder G blocks the pass until it is
									// answered.
									DialogResult resQuery = frmQuery.ShowDialog();
									if (resQuery == DialogResult.Cancel)
									{
										QueryChoice = 0;
									}
									if (resQuery == DialogResult.OK)
									{
										QueryChoice = 1;
									}
									if (resQuery == DialogResult.Yes)
									{
										QueryChoice = 2;
									}
									switch (frmQuery.QueryIndex)
									{
										case 1:
											Destpath = QueryPath1;
											break;
										case 2:
											Destpath = QueryPath2;
											break;
										case 3:
											Destpath = QueryPath3;
											break;
										case 4:
											Destpath = QueryPath4;
											break;
										case 5:
											Destpath = QueryPath5;
											break;
										case 6:
											Destpath = QueryPath6;
											break;
										case 7:
											Destpath = QueryPath7;
											break;
										case 8:
											Destpath = QueryPath8;
											break;
									}
									frmQuery.Close();
                                    frmQuery.Dispose();
								}
								if (QueryChoice == 0)
								{
									break;
								}
								// OK in folder G sends just this file to the chosen path.
								if (QueryChoice == 1)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDG " + n.ToString() + " of " + files.Count.ToString();
											// Folder G's bar restarts at 1 against its own count.
											tsProgbar.Value = n;
											PauseApp(500);
											
											// Small files in folder G are deleted rather than
											// copied.
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                // Cntr sums every folder: three copies in folder A
                                                // and two in folder G give 5 at the end, whatever
                                                // the order.
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
									
									QueryChoice = -1;
								}  // end if QueryChoice 1
								// Keep-going mode in folder G reuses the last chosen Destpath.
								if (QueryChoice == 2)
								{
									if (System.IO.Directory.Exists(Destpath))
									{
										try
										{
											// move file to Olympus Dest Fld
											tsLabel1.Text = "Transporting DSS_FLDG " + n.ToString() + " of " + files.Count.ToString();
											tsProgbar.Value = n;
											PauseApp(500);
											
											if (fileInfo.Length < 2049)
											{
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
											else
											{
												if (FileNamePrefix != "")
												{
													if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy with filename prefix to query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
												}
												else
												{
													if (System.IO.File.Exists(Destpath + TmpFileNm))
													{
														while (System.IO.File.Exists(Destpath + TmpFileNm))
														{
															SameName++;
															TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
														}
													}
													// copy as is to Query Dest Fld
													System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
												}
												
												System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
												n++;
											}
										}
										catch (Exception exc)
										{
											MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
												MessageBoxButtons.OK, MessageBoxIcon.Error);
											WriteErrorLog("Error Transporting " + fileInfo.FullName);
											WriteErrorLog("Error = " + exc.Message);
											BadTransport = true;
											break;
										}
									}  // end if Query Dest Fld Exists
									else
									{
										// Query Dest Fld Not Found
										MessageBox.Show("Olympus Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Olympus Files Not Transported - Query Path Not Found!");
										BadTransport = true;
										break;
									}
								}  // end if QueryChoice 2
							}
							else
							{
								// With Query off, folder G's files go to the destination set for
								// folder G.
								if (System.IO.Directory.Exists(OlympusDestFldG))
								{
									try
									{
										// move file to Olympus Dest Fld
										tsLabel1.Text = "Transporting DSS_FLDG " + n.ToString() + " of " + files.Count.ToString();
										tsProgbar.Value = n;
										PauseApp(500);
										
										if (fileInfo.Length < 2049)
										{
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            System.IO.File.Delete(fileInfo.FullName);
                                        }
										else
										{
											if (FileNamePrefix != "")
											{
												if (System.IO.File.Exists(OlympusDestFldG + FileNamePrefix + "-" + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldG + FileNamePrefix + "-" + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy with filename prefix to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldG + FileNamePrefix + "-" + TmpFileNm, false);
											}
											else
											{
												if (System.IO.File.Exists(OlympusDestFldG + TmpFileNm))
												{
													while (System.IO.File.Exists(OlympusDestFldG + TmpFileNm))
													{
														SameName++;
														TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
													}
												}
												// copy as is to Dest Fld
												System.IO.File.Copy(fileInfo.FullName, OlympusDestFldG + TmpFileNm, false);
											}
											
											System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + OlympusDestFldG);
                                            // Cntr is only raised after the copy and the delete
                                            // both succeed.
                                            Cntr++;
											n++;
										}
									}
									catch (Exception exc)
									{
										MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
										WriteErrorLog("Error Transporting " + fileInfo.FullName);
										WriteErrorLog("Error = " + exc.Message);
										BadTransport = true;
										break;
									}
								}
								else
								{
									// This ends folder G's loop; the last folder still runs.
									MessageBox.Show("Olympus Files Not Transported - Olympus Destination FolderG Not Found!", "DssExtractorPro Transport Error",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									WriteErrorLog("Olympus Files Not Transported - Olympus Destination FolderG Not Found!");
									BadTransport = true;
									break;
								}
							}  // end if query off
						}  // end if not file locked
					}  // end foreach
				}  // end if Olympus G Tmp Fld Exists

                // Philips
                if (System.IO.Directory.Exists(PhilipsTmp))
                {
                    System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(PhilipsTmp);
                    List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
                    files.AddRange(dir.GetFiles());
                    // The last holding folder also uses the five-extension filter, and it runs
                    // only after all the lettered folders.
                    files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav"));
                    int fileCount = files.Count;

                    tsProgbar.Maximum = fileCount;
                    int n = 1;
                    tsProgbar.Visible = true;

                    foreach (System.IO.FileInfo fileInfo in files)
                    {
                        int TryCnt = 0;
                        bool FileLocked = false;
                        TmpFileNm = System.IO.Path.GetFileName(fileInfo.FullName);
                        FileToCopyNameOnly = System.IO.Path.GetFileNameWithoutExtension(fileInfo.FullName);
                        FileToCopyExt = System.IO.Path.GetExtension(fileInfo.FullName);

                        SameName = 0;

                        // As in every folder, a file that is unlocked on the first check goes on
                        // with no pause at all.
                        while (IsFileLocked(fileInfo))
                        {
                            PauseApp(100);
                            TryCnt++;
                            if (TryCnt == 100)
                            {
                                FileLocked = true;
                                WriteErrorLog(TmpFileNm + " not transported as it was inuse for longer than 10 seconds by some other process");
                                break;
                            }
                        }

                        if (!FileLocked)
                        {
                            if (Query == "true")
                            {
                                if (!haveQuery)
                                {
                                    WriteErrorLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
                                    WriteSystemLog("Query is enabled but no query paths are set in the configuration so no files will be transported");
                                    MessageBox.Show("Query is enabled but no query paths are set in the configuration so no files will be transported", "DssExtractorPro Transport Error");
                                    break;
                                }
                                // With QueryChoice still 2 from an earlier folder, no dialog is shown
                                // and these files go to the last chosen Destpath.
                                if ((QueryChoice == -1) && (QueryName1 != "") && (QueryPath1 != ""))
                                {
                                    // In the last folder the dialog comes up only while no answer
                                    // is held; after an earlier Yes or Cancel in the run it does
                                    // not appear at all.
                                    QueryForm frmQuery = new QueryForm();
                                    frmQuery.cbQueryName.Items.Add(QueryName1);
                                    if ((QueryName2 != "") && (QueryPath2 != ""))
                                    {
                                        frmQuery.cbQueryName.Items.Add(QueryName2);
                                    }
                                    if ((QueryName3 != "") && (QueryPath3 != ""))
                                    {
                                        frmQuery.cbQueryName.Items.Add(QueryName3);
                                    }
                                    if ((QueryName4 != "") && (QueryPath4 != ""))
                                    {
                                        frmQuery.cbQueryName.Items.Add(QueryName4);
                                    }
                                    if ((QueryName5 != "") && (QueryPath5 != ""))
                                    {
                                        frmQuery.cbQueryName.Items.Add(QueryName5);
                                    }
                                    if ((QueryName6 != "") && (QueryPath6 != ""))
                                    {
                                        frmQuery.cbQueryName.Items.Add(QueryName6);
                                    }
                                    if ((QueryName7 != "") && (QueryPath7 != ""))
                                    {
                                        frmQuery.cbQueryName.Items.Add(QueryName7);
                                    }
                                    if ((QueryName8 != "") && (QueryPath8 != ""))
                                    {
                                        frmQuery.cbQueryName.Items.Add(QueryName8);
                                    }
                                    frmQuery.Text = TmpFileNm;
                                    // Whatever is answered here affects only this folder's
                                    // remaining files, since no folder follows.
                                    DialogResult resQuery = frmQuery.ShowDialog();
                                    if (resQuery == DialogResult.Cancel)
                                    {
                                        QueryChoice = 0;
                                    }
                                    if (resQuery == DialogResult.OK)
                                    {
                                        QueryChoice = 1;
                                    }
                                    if (resQuery == DialogResult.Yes)
                                    {
                                        QueryChoice = 2;
                                    }
                                    switch (frmQuery.QueryIndex)
                                    {
                                        case 1:
                                            Destpath = QueryPath1;
                                            break;
                                        case 2:
                                            Destpath = QueryPath2;
                                            break;
                                        case 3:
                                            Destpath = QueryPath3;
                                            break;
                                        case 4:
                                            Destpath = QueryPath4;
                                            break;
                                        case 5:
                                            Destpath = QueryPath5;
                                            break;
                                        case 6:
                                            Destpath = QueryPath6;
                                            break;
                                        case 7:
                                            Destpath = QueryPath7;
                                            break;
                                        case 8:
                                            Destpath = QueryPath8;
                                            break;
                                    }
                                    frmQuery.Close();
                                    frmQuery.Dispose();
                                }
                                if (QueryChoice == 0)
                                {
                                    break;
                                }
                                // OK sends only this file, then the next file in the last folder
                                // is asked about.
                                if (QueryChoice == 1)
                                {
                                    if (System.IO.Directory.Exists(Destpath))
                                    {
                                        try
                                        {
                                            // move file to Philips Dest Fld
                                            tsLabel1.Text = "Transporting Philips " + n.ToString() + " of " + files.Count.ToString();
                                            // The bar restarts at 1 against the last folder's own
                                            // count.
                                            tsProgbar.Value = n;
                                            PauseApp(500);

                                            // Small files in the last folder are deleted, not
                                            // copied.
                                            if (fileInfo.Length < 2049)
                                            {
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
                                            else
                                            {
                                                if (FileNamePrefix != "")
                                                {
                                                    if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
                                                    {
                                                        while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
                                                        {
                                                            SameName++;
                                                            TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                        }
                                                    }
                                                    // copy with filename prefix to query Dest Fld
                                                    System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
                                                }
                                                else
                                                {
                                                    if (System.IO.File.Exists(Destpath + TmpFileNm))
                                                    {
                                                        while (System.IO.File.Exists(Destpath + TmpFileNm))
                                                        {
                                                            SameName++;
                                                            TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                        }
                                                    }
                                                    // copy as is to Query Dest Fld
                                                    System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
                                                }

                                                // The source is deleted only after its copy is in
                                                // place.
                                                System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
                                                n++;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            WriteErrorLog("Error Transporting " + fileInfo.FullName);
                                            WriteErrorLog("Error = " + exc.Message);
                                            BadTransport = true;
                                            break;
                                        }
                                    }  // end if Query Dest Fld Exists
                                    else
                                    {
                                        // Query Dest Fld Not Found
                                        MessageBox.Show("Philips Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        WriteErrorLog("Philips Files Not Transported - Query Path Not Found!");
                                        BadTransport = true;
                                        break;
                                    }

                                    QueryChoice = -1;
                                }  // end if QueryChoice 1
                                // Keep-going mode empties the last folder into the last chosen
                                // Destpath.
                                if (QueryChoice == 2)
                                {
                                    if (System.IO.Directory.Exists(Destpath))
                                    {
                                        try
                                        {
                                            // move file to Philips Dest Fld
                                            tsLabel1.Text = "Transporting Philips " + n.ToString() + " of " + files.Count.ToString();
                                            tsProgbar.Value = n;
                                            PauseApp(500);

                                            if (fileInfo.Length < 2049)
                                            {
                                                WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                                System.IO.File.Delete(fileInfo.FullName);
                                            }
                                            else
                                            {
                                                if (FileNamePrefix != "")
                                                {
                                                    if (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
                                                    {
                                                        while (System.IO.File.Exists(Destpath + FileNamePrefix + "-" + TmpFileNm))
                                                        {
                                                            SameName++;
                                                            TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                        }
                                                    }
                                                    // copy with filename prefix to query Dest Fld
                                                    System.IO.File.Copy(fileInfo.FullName, Destpath + FileNamePrefix + "-" + TmpFileNm, false);
                                                }
                                                else
                                                {
                                                    if (System.IO.File.Exists(Destpath + TmpFileNm))
                                                    {
                                                        while (System.IO.File.Exists(Destpath + TmpFileNm))
                                                        {
                                                            SameName++;
                                                            TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                        }
                                                    }
                                                    // copy as is to Query Dest Fld
                                                    System.IO.File.Copy(fileInfo.FullName, Destpath + TmpFileNm, false);
                                                }

                                                System.IO.File.Delete(fileInfo.FullName);
                                                WriteSystemLog(TmpFileNm + " transported to " + Destpath);
                                                Cntr++;
                                                n++;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            WriteErrorLog("Error Transporting " + fileInfo.FullName);
                                            WriteErrorLog("Error = " + exc.Message);
                                            BadTransport = true;
                                            break;
                                        }
                                    }  // end if Query Dest Fld Exists
                                    else
                                    {
                                        // Query Dest Fld Not Found
                                        MessageBox.Show("Philips Files Not Transported - " + Destpath + " Not Found!", "DssExtractorPro Transport Error",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        WriteErrorLog("Philips Files Not Transported - Query Path Not Found!");
                                        BadTransport = true;
                                        break;
                                    }
                                }  // end if QueryChoice 2
                            }
                            else
                            {
                                // With Query off, the last folder's files go to its own configured
                                // destination.
                                if (System.IO.Directory.Exists(PhilipsDestFld))
                                {
                                    try
                                    {
                                        // move file to Philips Dest Fld
                                        tsLabel1.Text = "Transporting Philips " + n.ToString() + " of " + files.Count.ToString();
                                        tsProgbar.Value = n;
                                        PauseApp(500);

                                        if (fileInfo.Length < 2049)
                                        {
                                            WriteSystemLog(TmpFileNm + " is less than 2049 bytes and was deleted");
                                            System.IO.File.Delete(fileInfo.FullName);
                                        }
                                        else
                                        {
                                            if (FileNamePrefix != "")
                                            {
                                                if (System.IO.File.Exists(PhilipsDestFld + FileNamePrefix + "-" + TmpFileNm))
                                                {
                                                    while (System.IO.File.Exists(PhilipsDestFld + FileNamePrefix + "-" + TmpFileNm))
                                                    {
                                                        SameName++;
                                                        TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                    }
                                                }
                                                // copy with filename prefix to Dest Fld
                                                System.IO.File.Copy(fileInfo.FullName, PhilipsDestFld + FileNamePrefix + "-" + TmpFileNm, false);
                                            }
                                            else
                                            {
                                                if (System.IO.File.Exists(PhilipsDestFld + TmpFileNm))
                                                {
                                                    while (System.IO.File.Exists(PhilipsDestFld + TmpFileNm))
                                                    {
                                                        SameName++;
                                                        TmpFileNm = FileToCopyNameOnly + "+" + SameName.ToString() + FileToCopyExt;
                                                    }
                                                }
                                                // copy as is to Dest Fld
                                                System.IO.File.Copy(fileInfo.FullName, PhilipsDestFld + TmpFileNm, false);
                                            }

                                            // Delete, then log, then count, as in the other
                                            // folders.
                                            System.IO.File.Delete(fileInfo.FullName);
                                            WriteSystemLog(TmpFileNm + " transported to " + PhilipsDestFld);
                                            Cntr++;
                                            n++;
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        MessageBox.Show(exc.Message, "DssExtractorPro Transport Error",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        WriteErrorLog("Error Transporting " + fileInfo.FullName);
                                        WriteErrorLog("Error = " + exc.Message);
                                        BadTransport = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    // This is the last destination check of the pass. After this
                                    // folder, the method moves on to reporting and the upload
                                    // senders.
                                    MessageBox.Show("Philips Files Not Transported - Philips Destination Folder Not Found!", "DssExtractorPro Transport Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    WriteErrorLog("Philips Files Not Transported - Philips Destination Folder Not Found!");
                                    BadTransport = true;
                                    break;
                                }
                            }  // end if query off
                        }  // end if not file locked
                    }  // end foreach
                }  // end if Philips Tmp Fld Exists
            }  // end try
            catch(Exception exc)
            {
                // The outer handler shows the exception's type name and message in a box but
                // writes no log line. Setting BadTransport lets the retry timer start below.
                MessageBox.Show(String.Format("Exception {0}: {1}",
                exc.GetType().Name, exc.Message), "DssExtractorPro Transport Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                BadTransport = true;
            }  // end catch
			
			// The bar stays visible through PauseApp(1000), then Value is cleared before it is
			// hidden, so the next pass starts from an empty bar.
			PauseApp(1000);
			tsProgbar.Value = 0;
			tsProgbar.Visible = false;
			
			// The log counts only copied files, so small files that were deleted are not in this
			// number.
			WriteSystemLog(Cntr.ToString() + " jobs transported");
			
			// PlayPrompts must be exactly true for any spoken prompt to be queued.
			if (PlayPrompts == "true")
			{
				// play number phrase
				if (Cntr < 99)
				{
					// Counts from 0 to 20 each have a prompt file named by the number, so 0 adds
					// 0.wav and 13 adds 13.wav, joined directly after PromptsFolder.
					if (Cntr < 21)
					{
						playlist.Add(PromptsFolder + Cntr.ToString() + ".wav");
					}
					// From 21 to 98 the two digits are read separately: the tens digit picks
					// 20.wav to 90.wav, and the units digit picks 1.wav to 9.wav. So 47 adds
					// 40.wav then 7.wav, while 30 adds only 30.wav because no case matches a units
					// digit of 0. From 99 up, no number prompt is added.
					if (Cntr > 20)
					{
						string strCntr = Cntr.ToString();
						// Cntr is between 21 and 98 here, so its text has exactly two characters
						// and both indexes exist.
						char[] dchar = strCntr.ToCharArray();
						string cntrh = dchar[0].ToString();
						string cntrt = dchar[1].ToString();
						
						switch (cntrh)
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
						
						switch (cntrt)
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
				// Transported.wav is added whatever the count, so at 99 or more it is the only
				// prompt added. It goes after anything already in the playlist field.
				playlist.Add(PromptsFolder + "Transported.wav");
				PlayPrompt();
			}
			// ConfirmTransport must be exactly true to open the confirmation form. Otherwise the
			// count only goes to the status label, which the end of this method may overwrite with
			// Running.
			if(ConfirmTransport == "true")
			{
				ShowConfirmForm(Cntr.ToString() + " Jobs Transported", "Dss Extractor Pro - Confirm Transport!", 0);
			}
			else
			{
				tsLabel1.Text = Cntr.ToString() + " Jobs Transported";
			}

			// PauseApp(2000) keeps the count on screen before the label may change to Running
			// below.
			PauseApp(2000);
			// Transporting is cleared before any sender starts. A StartUpload completion handler
			// tests it, and a true value there would keep the window from minimizing.
			Transporting = false;

			// Each upload folder is checked in turn, and a sender starts only when its folder
			// exists and holds at least one audio file. The sender lists the folder again itself
			// through AudioFiles. These four folders use the six-extension list, .m4a included.
			if (System.IO.Directory.Exists(HttpUploadFldr))
			{
				System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(HttpUploadFldr);
				List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
				files.AddRange(dir.GetFiles());
                files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav" || f.Extension.ToLower() == ".m4a"));
				if (files.Count > 0)
				{
					WriteSystemLog(files.Count.ToString() + " jobs found in Http Upload Folder");
					// StartHttpUpload returns as soon as its worker starts. Its completion handler
					// reaches this thread through the message queue, so it runs only after this
					// thread pumps messages again, and the Uploading flag set next is in place
					// before it can be cleared.
					StartHttpUpload(HttpUploadFldr);
					Uploading = true;
				}
			}

			// The alternate sender is started the same way even when no alternate host is set;
			// StartAltHttpUpload then logs that the files stay.
			if (System.IO.Directory.Exists(AltHttpUploadFldr))
			{
				System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(AltHttpUploadFldr);
				List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
				files.AddRange(dir.GetFiles());
                files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav" || f.Extension.ToLower() == ".m4a"));
				if (files.Count > 0)
				{
					WriteSystemLog(files.Count.ToString() + " jobs found in Alt Http Upload Folder");
					StartAltHttpUpload(AltHttpUploadFldr);
					AltUploading = true;
				}
			}

			if (System.IO.Directory.Exists(EmailUploadFldr))
			{
				System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(EmailUploadFldr);
				List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
				files.AddRange(dir.GetFiles());
                files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav" || f.Extension.ToLower() == ".m4a"));
				if (files.Count > 0)
				{
					WriteSystemLog(files.Count.ToString() + " jobs found in Email Upload Folder");
					// EmailJobs reads EmailUploadFldr itself rather than taking the folder as an
					// argument, so the folder checked here and the one it sends from are the same
					// field.
					EmailJobs();
					Emailing = true;
				}
			}

			if (System.IO.Directory.Exists(FtpUploadFldr))
			{
				System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(FtpUploadFldr);
				List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
				files.AddRange(dir.GetFiles());
                files = files.FindAll(f => (f.Extension.ToLower() == ".dss" || f.Extension.ToLower() == ".ds2" || f.Extension.ToLower() == ".mp3" || f.Extension.ToLower() == ".wma" || f.Extension.ToLower() == ".wav" || f.Extension.ToLower() == ".m4a"));
				if (files.Count > 0)
				{
					WriteSystemLog(files.Count.ToString() + " jobs found in Ftp Upload Folder");
					FtpUploadJobs();
					Ftping = true;
				}
			}

			// With no sender started, the pass ends here with Running shown and the window
			// minimized. Otherwise the last StartUpload completion does this, if nothing else is
			// running by then. Downloading is not tested here, unlike in StartUpload.
			if (!Uploading & !AltUploading & !Emailing & !Ftping)
			{
				tsLabel1.Text = "Running";
				this.WindowState = FormWindowState.Minimized;
			}

			// & evaluates both sides, so RetryInterval is parsed on every pass, even when nothing
			// failed. Convert.ToInt16 throws on text that is not a whole number in the Int16
			// range, and this line sits outside the try. A value of 0 or below leaves the timer as
			// it is.
			if ((BadTransport)&(Convert.ToInt16(RetryInterval) > 0))
			{
				// RetryInterval is in minutes, so 5 gives 300000 ms. An Int16 times 60000 is
				// computed as an int, and the largest Int16, 32767, gives 1966020000, which still
				// fits.
				RetryTimer.Interval = Convert.ToInt16(RetryInterval) * 60000;
				RetryTimer.Enabled = true;
			}
		}  // public void TransportJobs()

		/// <summary>
		/// Posts each audio file of the folder to the configured HTTP host.
		/// </summary>
		private void StartHttpUpload(string folder)
		{
			// The scheme is https only when HttpUseHttps is exactly true. The port is always
			// written after a colon, and HttpUploadPath is appended directly after it, so the path
			// needs its own leading slash.
			string url = (HttpUseHttps == "true" ? "https://" : "http://") + HttpHostName + ":" + HttpPort + HttpUploadPath;
			// The settings are copied into locals that the send lambda captures, so the worker
			// posts with the values read when the upload started.
			string fieldName = HttpFieldName, loginName = HttpLoginName, loginPW = HttpLoginPW;
			// The url also serves as the destination named in this sender's log lines, and the
			// last argument clears Uploading when the worker completes.
			StartUpload(AudioFiles(folder), url, file => httpClient.PostFile(url, fieldName, file, loginName, loginPW), () => Uploading = false);
		}

		/// <summary>
		/// Posts each audio file of the folder to the alternate HTTP host, when one is set.
		/// </summary>
		private void StartAltHttpUpload(string folder)
		{
			string url = (AltUseHttps == "true" ? "https://" : "http://") + AltHostName + ":" + AltPort + AltUploadPath;
			string fieldName = AltFieldName, loginName = AltLoginName, loginPW = AltLoginPW;
			// Without an alternate host no file is sent. The empty StartUpload below still runs
			// its completion step, which also decides whether to minimize the window.
			if (!HaveAltHttpHost)
			{
				WriteSystemLog("No alternate Http host is set - files stay in " + folder);
				// TransportJobs sets AltUploading after this returns; an empty run clears it again
				// when it completes.
				StartUpload(new List<string>(), url, null, () => AltUploading = false);
				return;
			}
			// With a host set, the files go out through the same httpClient instance as the main
			// HTTP sender, each posted to the alternate url.
			StartUpload(AudioFiles(folder), url, file => httpClient.PostFile(url, fieldName, file, loginName, loginPW), () => AltUploading = false);
		}

		/// <summary>
		/// Sends each audio file of the e-mail upload folder as the attachment of its own message.
		/// </summary>
		private void EmailJobs()
		{
			// Sender and recipient are copied into locals, so every message in this run uses the
			// values read at the start.
			string from = EmailFrom, to = EmailTo;
			// The SMTP client is set up on the calling thread before the worker starts.
			// SmtpRequireSsl must be exactly true to turn on Secure.
			smtpClient.HostName = SmtpAddress;
			smtpClient.Secure = SmtpRequireSsl == "true";
			smtpClient.UserName = SmtpUserName;
			smtpClient.Password = SmtpPassword;
			string smtpPort = SmtpPort;
			// The recipient string is passed as the destination, so the log lines name the
			// recipient for each file.
			StartUpload(AudioFiles(EmailUploadFldr), to, file =>
			{
				// The port is converted inside the send step, on the worker. If SmtpPort is not a
				// whole number, every file's send throws, every file gets an error line, and all
				// of them stay in the folder.
				smtpClient.HostPort = Convert.ToInt32(smtpPort);
				// The same mailMessage field is reused for every file, with From, To, Subject and
				// Attachment overwritten each time. The subject is the bare file name, such as
				// job.dss, and the attachment is the full path.
				mailMessage.From = from;
				mailMessage.To = to;
				mailMessage.Subject = Path.GetFileName(file);
				mailMessage.Attachment = file;
				// A send that throws skips the delete in StartUpload, so the file is attached
				// again on the next run.
				smtpClient.SendMessage(mailMessage);
			}, () => Emailing = false);
		}

		/// <summary>
		/// Stores each audio file of the FTP upload folder on the configured FTP server.
		/// </summary>
		private void FtpUploadJobs()
		{
			// Every file goes to the root of the URI built from FtpServerAddress and
			// FtpServerPort, under its own file name.
			string server = "ftp://" + FtpServerAddress + ":" + FtpServerPort + "/";
			// One credential object serves every request in this run.
			NetworkCredential credential = new NetworkCredential(FtpUserID, FtpUserPW);
			// FtpUseSsl must be exactly true for EnableSsl to be set.
			bool useSsl = FtpUseSsl == "true";
			StartUpload(AudioFiles(FtpUploadFldr), server, file =>
			{
				// An FtpWebRequest serves a single request, so a new one is made for each file,
				// and the file name is appended to the base URI as it is.
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(server + Path.GetFileName(file));
				request.Method = WebRequestMethods.Ftp.UploadFile;
				request.Credentials = credential;
				request.EnableSsl = useSsl;
				// The whole file is read into memory and written in one call, so memory use per
				// file matches the file's size.
				byte[] data = File.ReadAllBytes(file);
				// Disposing the request stream finishes sending the data before the response is
				// requested.
				using (Stream stream = request.GetRequestStream())
					stream.Write(data, 0, data.Length);
				// GetResponse returns the server's final reply to the upload and throws on a
				// failure reply, which StartUpload catches and logs. The response is disposed at
				// once, since nothing in it is read.
				using (request.GetResponse())
				{
				}
			}, () => Ftping = false);
		}

		/// <summary>
		/// Returns the full paths of the folder's top-level files whose lower-cased extension is
		/// one of the six listed; subfolders are not searched. Directory.GetFiles throws for a
		/// folder that does not exist, and TransportJobs starts each sender only after
		/// Directory.Exists is true for its folder.
		/// </summary>
		private static List<string> AudioFiles(string folder)
		{
			string[] allowedExtensions = new[] { ".dss", ".ds2", ".mp3", ".wma", ".wav", ".m4a" };
			// Array.IndexOf compares exactly, so the lower-casing is what lets job.DSS match. A
			// file without an extension gives an empty string and is left out.
			return new List<string>(Array.FindAll(Directory.GetFiles(folder), file => Array.IndexOf(allowedExtensions, Path.GetExtension(file).ToLower()) >= 0));
		}

		/// <summary>
		/// Sends the files in the background; a sent file is deleted, a failed one stays for the
		/// next run. When done, on the UI thread, the results are logged, the job's flag is cleared
		/// and, with no other job running, the window shows "Running" and is minimized.
		/// </summary>
		private void StartUpload(List<string> files, string destination, Action<string> sendFile, Action clearFlag)
		{
			// sent and errors are filled on the worker thread and read only in the completion
			// handler, which runs after DoWork has ended, so the two threads never use them at the
			// same time.
			List<string> sent = new List<string>();
			List<string> errors = new List<string>();
			// A new worker per call lets the four senders run side by side, and each worker is
			// disposed in its own completion handler.
			BackgroundWorker worker = new BackgroundWorker();
			// DoWork touches no form controls. All log writes wait for the completion handler,
			// which runs on the UI thread when the worker was started from it.
			worker.DoWork += delegate
			{
				foreach (string file in files)
				{
					try
					{
						// A file is deleted only after sendFile returns without throwing. If the
						// delete throws, the file is logged as an error even though it was already
						// sent, and it stays to be sent again on the next run.
						sendFile(file);
						File.Delete(file);
						sent.Add(Path.GetFileName(file) + " sent to " + destination);
					}
					catch (Exception ex)
					{
						// One bad file does not stop the loop, and the error line keeps the full
						// path and the exception message.
						errors.Add("Error sending " + file + " to " + destination + " - " + ex.Message);
					}
				}
			};
			worker.RunWorkerCompleted += delegate
			{
				// All log lines of a run are written together at the end, sent lines first, then
				// errors.
				foreach (string line in sent)
					WriteSystemLog(line);
				foreach (string line in errors)
					WriteErrorLog(line);
				// The sender's own flag is cleared before the idle test below, so the last sender
				// to finish sees every flag false.
				clearFlag();
				// The window only switches to Running and is minimized when none of the six flags
				// is set. & evaluates every operand, which makes no difference for plain bools.
				if (!Downloading & !Transporting & !Uploading & !AltUploading & !Emailing & !Ftping)
				{
					tsLabel1.Text = "Running";
					this.WindowState = FormWindowState.Minimized;
				}
				// The worker disposes of itself here, once its results are logged and its flag is
				// cleared.
				worker.Dispose();
			};
			// RunWorkerAsync returns at once, so StartUpload returns before any file is sent. With
			// an empty list, the completion handler still runs.
			worker.RunWorkerAsync();
		}
		
	}  // end class
}

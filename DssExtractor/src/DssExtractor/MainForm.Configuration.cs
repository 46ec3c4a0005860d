/*
 * Loads the application's settings from an XML file into the form's fields and supplies small
 * helpers used elsewhere in the form: size-capped log writing, a pause that keeps the window
 * responsive, a file-lock probe, message and subject dialogs, and a prompt player.
 * ReadConfiguration reads the file into a ConfigData dataset and uses only the first row of each
 * settings table. It turns flags into "true" or "false", bounds the small numeric options, and
 * creates the folders they name. A missing file, a null column or a failed read leaves the
 * affected fields at whatever values they held before the call. Destination and query folders are
 * created only when the shared StartingUp flag is false, while the backup tree is created on every
 * call; each creation failure is shown in a message box and loading continues.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Net.NetworkInformation;
using System.Management;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.Resources;
using System.Media;
using SocketTools;

namespace DssExtractor
{
   public partial class MainForm : System.Windows.Forms.Form
   {
      #region Private Functions
      /// <summary>
      /// Fills the form's setting fields from the file at Configuration, so later code can compare
      /// plain strings. Nothing is reset first. A setting whose column is null, or whose table has
      /// no rows, keeps the value it held before the call. A second call therefore changes only
      /// what the file provides.
      /// </summary>
      private void ReadConfiguration()
      {
         // tmp holds the raw text of a numeric option and val its parsed value; both are reused by
         // every numeric option below.
         string tmp;
         byte val;

         // With no file at that path the method returns without touching any field or showing a
         // message, so the earlier values remain.
         if(File.Exists(Configuration))
         {
            try
            {
               ConfigData cfg = new ConfigData();

               // IgnoreSchema loads the XML into the typed dataset's existing tables and discards
               // elements that match none of them, so unknown settings in the file are skipped
               // rather than added.
               cfg.ReadXml(Configuration, XmlReadMode.IgnoreSchema);

               // Only row 0 of each table is read; any further rows are ignored, and an empty
               // table skips its whole block.
               if(cfg.CommonSettings.Rows.Count > 0)
               {
                  ConfigData.CommonSettingsRow cst = cfg.CommonSettings[0];

                  if(!cst.IsFileLifeNull())
                  {
                     tmp = cst.FileLife;
                     // Empty text falls back to "21". Otherwise the text must parse as a byte (0
                     // to 255) and be at most 99. For example, "30" is kept, "150" parses but is
                     // over 99 and becomes "21", and "300" fails to parse and also becomes "21".
                     if(tmp == "")
                        FileLife = "21";
                     else
                     {
                        val = 0;
                        // The original text is stored, not the parsed number, so the field keeps
                        // the exact form used in the file.
                        if(Byte.TryParse(tmp, out val))
                        {
                           if(val < 0 | val > 99)
                              FileLife = "21";
                           else
                              FileLife = tmp;
                        }
                        else
                           FileLife = "21";
                     }
                  }

                  if(!cst.IsNoSafeRemovalNull())
                  {
                     // Flags are lowercased before the check, so "True" or "TRUE" end as "true".
                     // Any other text, such as "yes" or "1", becomes "false"; the remaining
                     // true/false flags in this method follow the same rule.
                     NoSafeRemoval = cst.NoSafeRemoval.ToLower();
                     if(NoSafeRemoval != "true" && NoSafeRemoval != "false")
                        NoSafeRemoval = "false";
                  }

                  if(!cst.IsConfirmTransportNull())
                  {
                     ConfirmTransport = cst.ConfirmTransport.ToLower();
                     if(ConfirmTransport != "true" && ConfirmTransport != "false")
                        ConfirmTransport = "false";
                  }

                  if(!cst.IsDriveWaitDelayNull())
                  {
                     // Allowed range is 0 to 30, and empty, unparsable or out-of-range text gives
                     // "0". For example, "12" is kept and "45" becomes "0".
                     tmp = cst.DriveWaitDelay;
                     if(tmp == "")
                        DriveWaitDelay = "0";
                     else
                     {
                        val = 0;
                        if(Byte.TryParse(tmp, out val))
                        {
                           if(val < 0 | val > 30)
                              DriveWaitDelay = "0";
                           else
                              DriveWaitDelay = tmp;
                        }
                        else
                           DriveWaitDelay = "0";
                     }
                  }

                  if(!cst.IsPlayPromptsNull())
                  {
                     PlayPrompts = cst.PlayPrompts.ToLower();
                     if(PlayPrompts != "true" && PlayPrompts != "false")
                        PlayPrompts = "false";
                  }

                  if(!cst.IsQueryNull())
                  {
                     Query = cst.Query.ToLower();
                     if(Query != "true" && Query != "false")
                        Query = "false";
                  }

                  if(!cst.IsBackupFldNull())
                  {
                     // Subfolder names are appended to this value with no separator, so a
                     // configured folder must end in a backslash. The empty-value fallback to the
                     // startup path adds one.
                     BackupFldr = cst.BackupFld;
                     if(BackupFldr == "")
                        BackupFldr = Application.StartupPath + "\\";

                     // A failure to create the base folder is reported but not rethrown, and the
                     // Exists test below then skips all the subfolders.
                     if(!Directory.Exists(BackupFldr))
                     {
                        try
                        {
                           Directory.CreateDirectory(BackupFldr);
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                     }

                     // The backup subfolders are created on every call, whatever StartingUp is.
                     // CreateDirectory also makes the missing Backup parent and does nothing for a
                     // folder that already exists, so repeated calls are harmless.
                     if(Directory.Exists(BackupFldr))
                     {
                        // Each subfolder has its own try, so one failure shows its message and the
                        // remaining folders are still attempted.
                        try
                        {
                           Directory.CreateDirectory(BackupFldr + "Backup\\Grundig\\");
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        try
                        {
                           Directory.CreateDirectory(BackupFldr + "Backup\\Philips\\");
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        try
                        {
                           // Seven lettered folders, FolderA to FolderG, are made under one shared
                           // parent, each with the same report-and-continue handling.
                           Directory.CreateDirectory(BackupFldr + "Backup\\Olympus\\FolderA\\");
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        try
                        {
                           Directory.CreateDirectory(BackupFldr + "Backup\\Olympus\\FolderB\\");
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        try
                        {
                           Directory.CreateDirectory(BackupFldr + "Backup\\Olympus\\FolderC\\");
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        try
                        {
                           Directory.CreateDirectory(BackupFldr + "Backup\\Olympus\\FolderD\\");
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        try
                        {
                           Directory.CreateDirectory(BackupFldr + "Backup\\Olympus\\FolderE\\");
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        try
                        {
                           Directory.CreateDirectory(BackupFldr + "Backup\\Olympus\\FolderF\\");
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        try
                        {
                           Directory.CreateDirectory(BackupFldr + "Backup\\Olympus\\FolderG\\");
                        }
                        catch(Exception ex)
                        {
                           MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                     }
                  }

                  if(!cst.IsPromptForSubjectNull())
                  {
                     PromptForSubject = cst.PromptForSubject.ToLower();
                     if(PromptForSubject != "true" && PromptForSubject != "false")
                        PromptForSubject = "false";
                  }

                  if(!cst.IsSubjectFieldNameNull())
                  {
                     // This value is taken as written, with no check, and an empty string is kept;
                     // ShowGetSubject later uses it as the label text of its dialog.
                     SubjectFieldName = cst.SubjectFieldName;
                  }

                  if(!cst.IsFileNamePrefixNull())
                  {
                     // The prefix is stored as read, with no validation or trimming.
                     FileNamePrefix = cst.FileNamePrefix;
                  }

                  if(!cst.IsRetryIntervalNull())
                  {
                     // Allowed range is 0 to 60, and empty, unparsable or out-of-range text gives
                     // "0". For example, "15" is kept and "61" becomes "0".
                     tmp = cst.RetryInterval;
                     if(tmp == "")
                        RetryInterval = "0";
                     else
                     {
                        val = 0;
                        if(Byte.TryParse(tmp, out val))
                        {
                           if(val < 0 | val > 60)
                              RetryInterval = "0";
                           else
                              RetryInterval = tmp;
                        }
                        else
                           RetryInterval = "0";
                     }
                  }

                  if(!cst.IsHttpUploadRetryCountNull())
                  {
                     // Uses the same 0 to 60 range and "0" default as RetryInterval. For example,
                     // "3" is kept and "200" becomes "0".
                     tmp = cst.HttpUploadRetryCount;
                     if(tmp == "")
                        HttpUploadRetryCount = "0";
                     else
                     {
                        val = 0;
                        if(Byte.TryParse(tmp, out val))
                        {
                           if(val < 0 | val > 60)
                              HttpUploadRetryCount = "0";
                           else
                              HttpUploadRetryCount = tmp;
                        }
                        else
                           HttpUploadRetryCount = "0";
                     }
                  }

                  if(!cst.IsAllowMultipleInstancesNull())
                  {
                     AllowMultipleInstances = cst.AllowMultipleInstances.ToLower();
                     if(AllowMultipleInstances != "true" && AllowMultipleInstances != "false")
                        AllowMultipleInstances = "false";
                  }

                  if(!cst.IsHttpUploadsAreIndependentNull())
                  {
                     HttpUploadsAreIndependent = cst.HttpUploadsAreIndependent.ToLower();
                     if(HttpUploadsAreIndependent != "true" && HttpUploadsAreIndependent != "false")
                        HttpUploadsAreIndependent = "false";
                  }
               }

               // Each destination folder from here on is stored first. It is created only when its
               // path is non-empty, StartingUp is false and the folder is missing. During start-up
               // the paths are therefore only remembered.
               if(cfg.GrundigSettings.Rows.Count > 0)
               {
                  ConfigData.GrundigSettingsRow grs = cfg.GrundigSettings[0];

                  if(!grs.IsGrundigDestFldNull())
                  {
                     GrundigDestFld = grs.GrundigDestFld;
                     if(GrundigDestFld != "")
                        if(!StartingUp)
                           if(!Directory.Exists(GrundigDestFld))
                           {
                              try
                              {
                                 // A creation failure is shown and the path is still kept, so the
                                 // field can name a folder that does not exist.
                                 Directory.CreateDirectory(GrundigDestFld);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }
               }

               if(cfg.OlympusSettings.Rows.Count > 0)
               {
                  ConfigData.OlympusSettingsRow oly = cfg.OlympusSettings[0];

                  // The seven lettered destinations each follow the same store-then-create rule,
                  // independently of one another.
                  if(!oly.IsOlympusDestFldANull())
                  {
                     OlympusDestFldA = oly.OlympusDestFldA;
                     if(OlympusDestFldA != "")
                        if(!StartingUp)
                           if(!Directory.Exists(OlympusDestFldA))
                           {
                              try
                              {
                                 Directory.CreateDirectory(OlympusDestFldA);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }

                  if(!oly.IsOlympusDestFldBNull())
                  {
                     OlympusDestFldB = oly.OlympusDestFldB;
                     // The start-up and empty checks come in the other order here, with the same
                     // outcome as for the other letters.
                     if(!StartingUp)
                        if(OlympusDestFldB != "")
                           if(!Directory.Exists(OlympusDestFldB))
                           {
                              try
                              {
                                 Directory.CreateDirectory(OlympusDestFldB);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }

                  if(!oly.IsOlympusDestFldCNull())
                  {
                     OlympusDestFldC = oly.OlympusDestFldC;
                     if(OlympusDestFldC != "")
                        if(!StartingUp)
                           if(!Directory.Exists(OlympusDestFldC))
                           {
                              try
                              {
                                 Directory.CreateDirectory(OlympusDestFldC);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }

                  if(!oly.IsOlympusDestFldDNull())
                  {
                     OlympusDestFldD = oly.OlympusDestFldD;
                     if(OlympusDestFldD != "")
                        if(!StartingUp)
                           if(!Directory.Exists(OlympusDestFldD))
                           {
                              try
                              {
                                 Directory.CreateDirectory(OlympusDestFldD);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }

                  if(!oly.IsOlympusDestFldENull())
                  {
                     OlympusDestFldE = oly.OlympusDestFldE;
                     if(OlympusDestFldE != "")
                        if(!StartingUp)
                           if(!Directory.Exists(OlympusDestFldE))
                           {
                              try
                              {
                                 Directory.CreateDirectory(OlympusDestFldE);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }

                  if(!oly.IsOlympusDestFldFNull())
                  {
                     OlympusDestFldF = oly.OlympusDestFldF;
                     if(OlympusDestFldF != "")
                        if(!StartingUp)
                           if(!Directory.Exists(OlympusDestFldF))
                           {
                              try
                              {
                                 Directory.CreateDirectory(OlympusDestFldF);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }

                  if(!oly.IsOlympusDestFldGNull())
                  {
                     OlympusDestFldG = oly.OlympusDestFldG;
                     if(OlympusDestFldG != "")
                        if(!StartingUp)
                           if(!Directory.Exists(OlympusDestFldG))
                           {
                              try
                              {
                                 Directory.CreateDirectory(OlympusDestFldG);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }
               }

               if(cfg.PhilipsSettings.Rows.Count > 0)
               {
                  ConfigData.PhilipsSettingsRow phl = cfg.PhilipsSettings[0];

                  if(!phl.IsPhilipsDestFldNull())
                  {
                     PhilipsDestFld = phl.PhilipsDestFld;
                     if(PhilipsDestFld != "")
                        if(!StartingUp)
                           if(!Directory.Exists(PhilipsDestFld))
                           {
                              try
                              {
                                 Directory.CreateDirectory(PhilipsDestFld);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }

                  if(!phl.IsRequireEOLNull())
                  {
                     // The RequireEOL column is stored in a field of a different name, with the
                     // usual true/false rule.
                     PhilipsEOL = phl.RequireEOL.ToLower();
                     if(PhilipsEOL != "true" && PhilipsEOL != "false")
                        PhilipsEOL = "false";
                  }

                  if(!phl.IsPhilipsSyncDateTimeNull())
                  {
                     PhilipsSyncDateTime = phl.PhilipsSyncDateTime.ToLower();
                     if(PhilipsSyncDateTime != "true" && PhilipsSyncDateTime != "false")
                        PhilipsSyncDateTime = "false";
                  }

                  if(!phl.IsPhilipsEncryptionPasswordNull())
                  {
                     // This password is kept exactly as read. Unlike the upload, mail and FTP
                     // passwords, it is not passed through Crypto.EncDec.Decrypt.
                     PhilipsEncryptionPassword = phl.PhilipsEncryptionPassword;
                  }
               }

               if(cfg.UserSelectSettings.Rows.Count > 0)
               {
                  ConfigData.UserSelectSettingsRow usr = cfg.UserSelectSettings[0];

                  if(!usr.IsUserSelectDestFldNull())
                  {
                     // The user-selected destination follows the same rule as the other
                     // destination folders.
                     UserSelectDestFld = usr.UserSelectDestFld;
                     if(UserSelectDestFld != "")
                        if(!StartingUp)
                           if(!Directory.Exists(UserSelectDestFld))
                           {
                              try
                              {
                                 Directory.CreateDirectory(UserSelectDestFld);
                              }
                              catch(Exception ex)
                              {
                                 MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                              }
                           }
                  }
               }

               if(cfg.QuerySettings.Rows.Count > 0)
               {
                  // Eight name/path pairs follow. A pair counts only when both its name and its
                  // path are non-empty. A complete pair sets haveQuery and, when not starting up,
                  // has its path created.
                  ConfigData.QuerySettingsRow qry = cfg.QuerySettings[0];

                  if(!qry.IsQueryName1Null())
                     QueryName1 = qry.QueryName1;
                  if(!qry.IsQueryPath1Null())
                     QueryPath1 = qry.QueryPath1;
                  // A null column leaves the earlier name or path in place, and that earlier value
                  // still takes part in this test.
                  if(QueryName1 != "" && QueryPath1 != "")
                  {
                     // haveQuery is only ever set to true in this method and never cleared. A
                     // value left true by an earlier call survives a file that now has no complete
                     // pair.
                     haveQuery = true;
                     if(!StartingUp)
                        if(!Directory.Exists(QueryPath1))
                        {
                           try
                           {
                              Directory.CreateDirectory(QueryPath1);
                           }
                           catch(Exception ex)
                           {
                              MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                           }
                        }
                  }

                  if(!qry.IsQueryName2Null())
                     QueryName2 = qry.QueryName2;
                  if(!qry.IsQueryPath2Null())
                     QueryPath2 = qry.QueryPath2;
                  if(QueryName2 != "" && QueryPath2 != "")
                  {
                     haveQuery = true;
                     if(!StartingUp)
                        if(!Directory.Exists(QueryPath2))
                        {
                           try
                           {
                              Directory.CreateDirectory(QueryPath2);
                           }
                           catch(Exception ex)
                           {
                              MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                           }
                        }
                  }

                  if(!qry.IsQueryName3Null())
                     QueryName3 = qry.QueryName3;
                  if(!qry.IsQueryPath3Null())
                     QueryPath3 = qry.QueryPath3;
                  if(QueryName3 != "" && QueryPath3 != "")
                  {
                     haveQuery = true;
                     if(!StartingUp)
                        if(!Directory.Exists(QueryPath3))
                        {
                           try
                           {
                              Directory.CreateDirectory(QueryPath3);
                           }
                           catch(Exception ex)
                           {
                              MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                           }
                        }
                  }

                  if(!qry.IsQueryName4Null())
                     QueryName4 = qry.QueryName4;
                  if(!qry.IsQueryPath4Null())
                     QueryPath4 = qry.QueryPath4;
                  if(QueryName4 != "" && QueryPath4 != "")
                  {
                     haveQuery = true;
                     if(!StartingUp)
                        if(!Directory.Exists(QueryPath4))
                        {
                           try
                           {
                              Directory.CreateDirectory(QueryPath4);
                           }
                           catch(Exception ex)
                           {
                              MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                           }
                        }
                  }

                  if(!qry.IsQueryName5Null())
                     QueryName5 = qry.QueryName5;
                  if(!qry.IsQueryPath5Null())
                     QueryPath5 = qry.QueryPath5;
                  if(QueryName5 != "" && QueryPath5 != "")
                  {
                     haveQuery = true;
                     if(!StartingUp)
                        if(!Directory.Exists(QueryPath5))
                        {
                           try
                           {
                              Directory.CreateDirectory(QueryPath5);
                           }
                           catch(Exception ex)
                           {
                              MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                           }
                        }
                  }

                  if(!qry.IsQueryName6Null())
                     QueryName6 = qry.QueryName6;
                  if(!qry.IsQueryPath6Null())
                     QueryPath6 = qry.QueryPath6;
                  if(QueryName6 != "" && QueryPath6 != "")
                  {
                     haveQuery = true;
                     if(!StartingUp)
                        if(!Directory.Exists(QueryPath6))
                        {
                           try
                           {
                              Directory.CreateDirectory(QueryPath6);
                           }
                           catch(Exception ex)
                           {
                              MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                           }
                        }
                  }

                  if(!qry.IsQueryName7Null())
                     QueryName7 = qry.QueryName7;
                  if(!qry.IsQueryPath7Null())
                     QueryPath7 = qry.QueryPath7;
                  if(QueryName7 != "" && QueryPath7 != "")
                  {
                     haveQuery = true;
                     if(!StartingUp)
                        if(!Directory.Exists(QueryPath7))
                        {
                           try
                           {
                              Directory.CreateDirectory(QueryPath7);
                           }
                           catch(Exception ex)
                           {
                              MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                           }
                        }
                  }

                  if(!qry.IsQueryName8Null())
                     QueryName8 = qry.QueryName8;
                  if(!qry.IsQueryPath8Null())
                     QueryPath8 = qry.QueryPath8;
                  if(QueryName8 != "" && QueryPath8 != "")
                  {
                     haveQuery = true;
                     if(!StartingUp)
                        if(!Directory.Exists(QueryPath8))
                        {
                           try
                           {
                              Directory.CreateDirectory(QueryPath8);
                           }
                           catch(Exception ex)
                           {
                              MessageBox.Show(String.Format("Exception {0}: {1}", ex.GetType().Name, ex.Message), "DssExtractorPro Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                           }
                        }
                  }
               }

               // The primary upload settings are read column by column. The usable set is then
               // copied into the Http-prefixed fields at the end of the block.
               if(cfg.HttpUpload.Rows.Count > 0)
               {
                  ConfigData.HttpUploadRow hpl = cfg.HttpUpload[0];

                  if(!hpl.IsUseHttpsNull())
                  {
                     UseHttps = hpl.UseHttps.ToLower();
                     // Uses the same lowercase-and-default rule, so an unexpected value turns
                     // HTTPS off.
                     if(UseHttps != "true" && UseHttps != "false")
                        UseHttps = "false";
                  }

                  if(!hpl.IsHostNameNull())
                     HostName = hpl.HostName;
                  if(!hpl.IsUploadPathNull())
                     UploadPath = hpl.UploadPath;
                  if(!hpl.IsFieldNameNull())
                     FieldName = hpl.FieldName;
                  // Port is kept as text, with no parsing or range check; the same holds for
                  // ProxyPort below.
                  if(!hpl.IsPortNull())
                     Port = hpl.Port;
                  if(!hpl.IsLoginNameNull())
                     LoginName = hpl.LoginName;
                  // Passwords are stored encrypted in the file and go through
                  // Crypto.EncDec.Decrypt here; every other column is copied as plain text.
                  if(!hpl.IsLoginPWNull())
                     LoginPW = Crypto.EncDec.Decrypt(hpl.LoginPW, "ENCRYPTION_KEY_PLACEHOLDER");
                  if(!hpl.IsProxyHostNull())
                     ProxyHost = hpl.ProxyHost;
                  if(!hpl.IsProxyPortNull())
                     ProxyPort = hpl.ProxyPort;
                  if(!hpl.IsProxyLoginNull())
                     ProxyLogin = hpl.ProxyLogin;
                  if(!hpl.IsProxyPWNull())
                     ProxyPW = Crypto.EncDec.Decrypt(hpl.ProxyPW, "ENCRYPTION_KEY_PLACEHOLDER");

                  // The copies run after all columns are read. A column that was null still copies
                  // whatever value the field already held, and the proxy settings are not copied.
                  HttpUseHttps = UseHttps;
                  HttpHostName = HostName;
                  HttpUploadPath = UploadPath;
                  HttpFieldName = FieldName;
                  HttpPort = Port;
                  HttpLoginName = LoginName;
                  HttpLoginPW = LoginPW;
               }

               if(cfg.AltHttpUpload.Rows.Count > 0)
               {
                  // This block reuses the name hpl. That is allowed because each if block has its
                  // own scope, and here the name refers to the alternate table's row.
                  ConfigData.AltHttpUploadRow hpl = cfg.AltHttpUpload[0];

                  if(!hpl.IsUseHttpsNull())
                  {
                     AltUseHttps = hpl.UseHttps.ToLower();
                     if(AltUseHttps != "true" && AltUseHttps != "false")
                        AltUseHttps = "false";
                  }

                  if(!hpl.IsHostNameNull())
                     AltHostName = hpl.HostName;
                  if(!hpl.IsUploadPathNull())
                     AltUploadPath = hpl.UploadPath;
                  if(!hpl.IsFieldNameNull())
                     AltFieldName = hpl.FieldName;
                  if(!hpl.IsPortNull())
                     AltPort = hpl.Port;
                  if(!hpl.IsLoginNameNull())
                     AltLoginName = hpl.LoginName;
                  if(!hpl.IsLoginPWNull())
                     AltLoginPW = Crypto.EncDec.Decrypt(hpl.LoginPW, "ENCRYPTION_KEY_PLACEHOLDER");

                  // The alternate host counts only when host, path and port are all non-empty;
                  // login details are not required. For example, a host and path with an empty
                  // port leave HaveAltHttpHost false. Unlike haveQuery, this flag is recomputed on
                  // every call that finds a row.
                  if(AltHostName != "" && AltUploadPath != "" && AltPort != "")
                     HaveAltHttpHost = true;
                  else
                     HaveAltHttpHost = false;
               }

               if(cfg.EmailSettings.Rows.Count > 0)
               {
                  ConfigData.EmailSettingsRow mls = cfg.EmailSettings[0];

                  if(!mls.IsEmailFromNull())
                     EmailFrom = mls.EmailFrom;

                  if(!mls.IsEmailToNull())
                     EmailTo = mls.EmailTo;

                  if(!mls.IsSmtpAddressNull())
                     SmtpAddress = mls.SmtpAddress;

                  // The port is kept as text, not parsed.
                  if(!mls.IsSmtpPortNull())
                     SmtpPort = mls.SmtpPort;

                  if(!mls.IsSmtpRequireSslNull())
                     SmtpRequireSsl = mls.SmtpRequireSsl.ToLower();

                  if(!mls.IsSmtpUserNameNull())
                     SmtpUserName = mls.SmtpUserName;

                  if(!mls.IsSmtpPasswordNull())
                     SmtpPassword = Crypto.EncDec.Decrypt(mls.SmtpPassword, "ENCRYPTION_KEY_PLACEHOLDER");
               }

               if(cfg.FtpSettings.Rows.Count > 0)
               {
                  ConfigData.FtpSettingsRow fpr = cfg.FtpSettings[0];

                  if(!fpr.IsFtpServerAddressNull())
                     FtpServerAddress = fpr.FtpServerAddress;

                  if(!fpr.IsFtpServerPortNull())
                     FtpServerPort = fpr.FtpServerPort;

                  if(!fpr.IsFtpUserIDNull())
                     FtpUserID = fpr.FtpUserID;

                  // The FTP password is decrypted the same way as the other passwords. The
                  // address, port and user ID are copied as text.
                  if(!fpr.IsFtpUserPWNull())
                     FtpUserPW = Crypto.EncDec.Decrypt(fpr.FtpUserPW, "ENCRYPTION_KEY_PLACEHOLDER");

                  if(!fpr.IsFtpUseSslNull())
                     FtpUseSsl = fpr.FtpUseSsl.ToLower();
               }

               // The menu check mark follows Query only when the read reaches this point. An
               // exception earlier in the try leaves the mark unchanged.
               if(Query == "true")
                  tsmiQuery.Checked = true;
               else
                  tsmiQuery.Checked = false;
            }
            catch(System.Exception err)
            {
               // Any exception not handled by an inner try, such as malformed XML or a missing
               // column, ends the read here. Fields set before the failure keep their new values,
               // and the rest keep their old ones.
               System.Windows.Forms.MessageBox.Show(err.Message, "DssExtractorPro Configuration Error",
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         }
      }

      /// <summary>
      /// Appends one timestamped line to SystemLog and rotates the file once it passes 250000
      /// bytes. File errors are not caught here and reach the caller.
      /// </summary>
      private void WriteSystemLog(string Info)
      {
         if(File.Exists(SystemLog))
         {
            FileInfo lfi = new FileInfo(SystemLog);

            // The size is checked before writing, so the log can pass 250000 bytes by one entry
            // before it rotates.
            if(lfi.Length > 250000)
            {
               // The full log is copied over any existing SystemOld.log in the startup folder,
               // then deleted, so only one older generation is kept. For example, a 260000-byte
               // log moves whole to SystemOld.log, and the new log starts with this single line.
               File.Copy(SystemLog, Application.StartupPath + "\\SystemOld.log", true);
               File.Delete(SystemLog);

               StreamWriter ssw = File.CreateText(SystemLog);
               // Each line is DateTime.Now in the current culture's format, two spaces, then the
               // text.
               ssw.WriteLine(DateTime.Now + "  " + Info);
               ssw.Close();
            }
            else
            {
               // AppendText opens the file for this single line, and Close flushes and releases
               // it, so nothing stays open between calls.
               StreamWriter asw = File.AppendText(SystemLog);
               asw.WriteLine(DateTime.Now + "  " + Info);
               asw.Close();
            }
         }
         else
         {
            // A missing log is created with this entry as its first line.
            StreamWriter ssw = File.CreateText(SystemLog);
            ssw.WriteLine(DateTime.Now + "  " + Info);
            ssw.Close();
         }
      }

      /// <summary>
      /// Uses the same 250000-byte rotation and line format as WriteSystemLog, applied to ErrorLog
      /// with ErrorOld.log as the kept copy.
      /// </summary>
      private void WriteErrorLog(string Info)
      {
         if(File.Exists(ErrorLog))
         {
            FileInfo lfi = new FileInfo(ErrorLog);

            if(lfi.Length > 250000)
            {
               // The copy overwrites any earlier ErrorOld.log, so error history older than one
               // rotation is lost.
               File.Copy(ErrorLog, Application.StartupPath + "\\ErrorOld.log", true);
               File.Delete(ErrorLog);

               StreamWriter ssw = File.CreateText(ErrorLog);
               ssw.WriteLine(DateTime.Now + "  " + Info);
               ssw.Close();
            }
            else
            {
               StreamWriter asw = File.AppendText(ErrorLog);
               asw.WriteLine(DateTime.Now + "  " + Info);
               asw.Close();
            }
         }
         else
         {
            StreamWriter ssw = File.CreateText(ErrorLog);
            ssw.WriteLine(DateTime.Now + "  " + Info);
            ssw.Close();
         }
      }

      /// <summary>
      /// Waits the given milliseconds while the window stays responsive.
      /// </summary>
      private void PauseApp(int ms)
      {
         // The end time is fixed before the loop. Zero or a negative ms gives an end already
         // passed, so the method returns at once.
         DateTime end = DateTime.Now.AddMilliseconds(ms);
         while(DateTime.Now < end)
         {
            // DoEvents runs queued window messages, including clicks and timer ticks, during the
            // wait. Event handlers can therefore re-enter form code before the pause ends.
            Application.DoEvents();
            // The 10 ms sleep keeps the loop from spinning. A 500 ms pause runs roughly 50 rounds
            // and can end a few milliseconds late.
            System.Threading.Thread.Sleep(10);
         }
      }

      /// <summary>
      /// True while the file cannot be opened read-write with no sharing (in use, or missing).
      /// </summary>
      private bool IsFileLocked(FileInfo file)
      {
         try
         {
            // The stream is closed as soon as it opens, so the probe leaves no handle behind.
            // Another process may still open the file right after this returns false.
            using(file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
               return false;
         }
         catch(IOException)
         {
            // Both a sharing violation and FileNotFoundException are IOException. Other failures,
            // such as UnauthorizedAccessException for a read-only file or missing rights, are not
            // caught here and reach the caller.
            return true;
         }
      }

      /// <summary>
      /// True for the dictation formats, DSS and DS2, whose header holds the subject field at
      /// offset 798; other audio files have no such field.
      /// </summary>
      private static bool HasSubjectField(string ext)
      {
         // The extension must include the dot, and case is ignored. For example, ".DS2" gives true
         // and "ds2" gives false. A null extension throws.
         return ext.ToLower() == ".dss" || ext.ToLower() == ".ds2";
      }

      /// <summary>
      /// Shows a message without waiting for it; it closes itself after the given time.
      /// </summary>
      private void ShowInfoForm(string message, int milliseconds, bool topMost)
      {
         // The form opens 20 pixels right of and 100 pixels below the main window's top-left
         // corner, so it stays near the application.
         MessageForm infoForm = new MessageForm()
         {
            msgText = message,
            Text = "DssExtractorPro",
            TopMost = topMost,
            closeAfter = milliseconds,
            xLocation = this.Left + 20,
            yLocation = this.Top + 100
         };
         // Show returns at once, so the caller carries on while the message is displayed; the form
         // is not disposed here.
         infoForm.Show();
      }

      /// <summary>
      /// Shows a message modally; 0 milliseconds waits for OK, more closes it after that time.
      /// </summary>
      private void ShowConfirmForm(string text, string caption, int milliseconds)
      {
         // ShowDialog blocks the calling thread until the form closes, and the using block
         // disposes it after that.
         using(MessageForm confirmForm = new MessageForm() { msgText = text, Text = caption, closeAfter = milliseconds,
            xLocation = this.Left + 20, yLocation = this.Top + 100 })
            confirmForm.ShowDialog();
      }

      /// <summary>
      /// Asks for the subject of the named file; SubjectNumber is what was typed, "" on cancel.
      /// </summary>
      private void ShowGetSubject(string fileName)
      {
         // The dialog is built in code on each call, and the using block disposes it along with
         // its controls when the call ends.
         using(Form subjectForm = new Form())
         {
            Label label = new Label() { Text = SubjectFieldName, Left = 10, Top = 12, AutoSize = true };
            TextBox textBox = new TextBox() { Left = 10, Top = 36, Width = 260 };
            Button okButton = new Button() { Text = "OK", Left = 110, Top = 68, DialogResult = DialogResult.OK };
            Button cancelButton = new Button() { Text = "Cancel", Left = 195, Top = 68, DialogResult = DialogResult.Cancel };
            // The file name goes in the title bar, so the user sees which file the subject is for.
            subjectForm.Text = fileName;
            subjectForm.ClientSize = new System.Drawing.Size(280, 100);
            subjectForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            subjectForm.StartPosition = FormStartPosition.CenterScreen;
            subjectForm.TopMost = true;
            subjectForm.Controls.AddRange(new Control[] { label, textBox, okButton, cancelButton });
            // AcceptButton and CancelButton make Enter act as OK and Escape as Cancel.
            subjectForm.AcceptButton = okButton;
            subjectForm.CancelButton = cancelButton;
            // The result goes to the SubjectNumber field, not a return value, so callers read that
            // field after the call. Closing by the title bar also yields Cancel and an empty
            // string. The typed text is neither trimmed nor checked.
            SubjectNumber = subjectForm.ShowDialog(this) == DialogResult.OK ? textBox.Text : "";
         }
      }

      /// <summary>
      /// Plays the queued prompt files in order, logging any that is missing, then empties the
      /// queue.
      /// </summary>
      private void PlayPrompt()
      {
         // Each file is played with PlaySync, which blocks the calling thread until that sound
         // ends, so prompts never overlap and play in list order.
         foreach(string prompt in playlist)
         {
            if(File.Exists(prompt))
            {
               using(SoundPlayer player = new SoundPlayer(prompt))
                  player.PlaySync();
            }
            else
               WriteErrorLog("Prompt file " + prompt + " not found");
         }
         // The queue is cleared only after the loop. If playing a file throws, for example on an
         // invalid wave file, the exception leaves the method and the queue keeps its entries.
         playlist.Clear();
      }
      #endregion
   }
}

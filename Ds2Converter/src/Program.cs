/*
 * Converts one audio file, named by the first command-line argument, into the path given by the
 * second, using the DPM control library with the Latin-1 MP3 format. Main passes both arguments to
 * ConvertDs2. ConvertDs2 first calls IsFileLocked, then checks that the source file and the
 * destination folder exist. It converts only when the destination is absent, and deletes the
 * source after a successful conversion. Every outcome, including exceptions, goes to a log file
 * beside the program through WriteConvertLog.
 */
using System;
using System.Text;
using System.IO;
using PIA.DpmCtrlLib;
using System.Reflection;

namespace Ds2Converter
{
    class Program
    {
        static void Main(string[] args)
        {
            string Src = "";
            string Dest = "";
            if (args != null)
            {
                // Only the first two arguments are read and any further ones are ignored; with a
                // single argument Dest stays empty.
                for (int i = 0; i < args.Length ; i++)
                {
                    if (i == 0)
                    {
                        Src = args[i];
                    }
                    if (i == 1)
                    {
                        Dest = args[i];
                    }
                }
                ConvertDs2(Src, Dest);
            } 
        }

        public static void ConvertDs2(string Src, string Dest)
        {
            // A new control is created and initialized on each call, before Convert is used.
            DPMControl DPMConverter = new DPMControlClass();
            DPMConverter.Initialize(false);
            if (!IsFileLocked(Src))
            {
                try
                {
                    if (File.Exists(Src) & Directory.Exists(Path.GetDirectoryName(Dest)))
                    {
                        // An existing destination is never overwritten; the source is left in
                        // place and the clash is logged.
                        if (!File.Exists(Dest))
                        {
                            DPMConverter.Convert(Src, Dest, PIA.DpmCtrlLib.dpmAudioFormat.dpmLatin1Mp3, false);
                            WriteConvertLog(DateTime.Now + " " + Src + " converted to " + Dest);
                            // The source is deleted only after Convert returns without throwing;
                            // if it throws, the catch logs the message and the source file
                            // remains.
                            File.Delete(Src);
                        }
                        else
                        {
                            WriteConvertLog(DateTime.Now + " Destination file - " + Dest + " already exists");
                        }
                    }
                    else
                    {
                        WriteConvertLog(DateTime.Now + " Source file " + Src + " or destination folder " + Path.GetDirectoryName(Dest) + " does not exist");
                    }
                }
                catch (Exception ex)
                {
                    WriteConvertLog(DateTime.Now + " Exception converting " + Src + " - " + ex.Message);
                }
            }
            else
            {
                WriteConvertLog(DateTime.Now + " Can not convert - " + Src + " - file is inuse");
            }
        }

        public static void WriteConvertLog(string Info)
        {
            // CodeBase is a file URI; its LocalPath is the program's own path, so the log lands
            // beside the program on any platform.
            string ConvertLogFile = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + @"\Ds2Convert.log";
            string OldConvertLogFile = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + @"\OldDs2Convert.log";
            if (File.Exists(ConvertLogFile))
            {
                FileInfo fileInfo = new FileInfo(ConvertLogFile);
                // Rotation happens when the log grows past 500000 bytes: a 500001-byte log is
                // rotated, while one of exactly 500000 bytes is appended to. The copy overwrites
                // any earlier old log, so only one previous generation is kept.
                if (fileInfo.Length > 500000)
                {
                    File.Copy(ConvertLogFile, OldConvertLogFile, true);
                    File.Delete(ConvertLogFile);
                    // The fresh log starts with the entry that triggered the rotation.
                    StreamWriter converr = File.CreateText(ConvertLogFile);
                    converr.WriteLine(DateTime.Now + "  " + Info);
                    converr.Close();
                }
                else
                {
                    StreamWriter converr = File.AppendText(ConvertLogFile);
                    converr.WriteLine(DateTime.Now + "  " + Info);
                    converr.Close();
                }
            }
            else
            {
                StreamWriter converr = File.CreateText(ConvertLogFile);
                converr.WriteLine(DateTime.Now + "  " + Info);
                converr.Close();
            }
        }

        public static bool IsFileLocked(string file)
        {
            FileStream stream = null;

            try
            {
                FileInfo fileInfo = new FileInfo(file);
                // Opening for read-write with no sharing fails with IOException while any other
                // process holds the file; a missing file is FileNotFoundException, an IOException,
                // so it also counts as locked, and so does an empty path (no arguments), which
                // throws ArgumentException.
                stream = fileInfo.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException)
            {
                return true;
            }
            finally
            {
                // The stream is closed even after a successful open, so this check releases the
                // file before the conversion runs.
                if (stream != null)
                    stream.Close();
            }

            // This is reached only when the exclusive open succeeded.
            return false;
        }
    }  
}

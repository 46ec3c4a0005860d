// STAND-IN: replaces the detector of Windows' drive-arrival messages, which Mono on Linux never
// sends. It watches the folder named by the environment variable RECORDER_DRIVES (none: nothing
// is watched), checks once a second on the UI thread, and raises DeviceArrived for each subfolder
// that appears after it started. Moving a recorder's folder in there "connects" the recorder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Dolinay
{
  public class DriveDetectorEventArgs : EventArgs
  {
    /// <summary>
    /// The arrived drive's root, ending in a backslash.
    /// </summary>
    public string Drive = "";
  }

  public class DriveDetector
  {
    public event DriveDetectorEventHandler DeviceArrived;

    private readonly string watched = Environment.GetEnvironmentVariable("RECORDER_DRIVES");
    private readonly List<string> known = new List<string>();
    private readonly Timer timer = new Timer();

    public DriveDetector()
    {
      if (string.IsNullOrEmpty(watched))
        return;
      if (Directory.Exists(watched))
        known.AddRange(Directory.GetDirectories(watched));
      timer.Interval = 1000;
      timer.Tick += delegate { CheckDrives(); };
      timer.Start();
    }

    private void CheckDrives()
    {
      if (!Directory.Exists(watched))
        return;
      // A folder that went away is forgotten, so putting it back "connects" the recorder again.
      known.RemoveAll(folder => !Directory.Exists(folder));
      foreach (string folder in Directory.GetDirectories(watched))
      {
        if (known.Contains(folder))
          continue;
        known.Add(folder);
        if (DeviceArrived != null)
          DeviceArrived(this, new DriveDetectorEventArgs { Drive = folder + "\\" });
      }
    }
  }
}

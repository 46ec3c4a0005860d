/*
 * Represents the volume device class, keyed by a fixed interface GUID, and at construction builds
 * a sorted map from volume name to drive letter for the machine's logical drives.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace DssExtractor.Library {
  public class VolumeDeviceClass : DeviceClass {
    internal SortedDictionary<string, string> _logicalDrives = new SortedDictionary<string, string>();

    public VolumeDeviceClass() : base(new Guid("53f5630d-b6bf-11d0-94f2-00a0c91efb8b")) {
      foreach (string name in Environment.GetLogicalDrives()) {
        // A:, B: and C: are never mapped; any other drive, such as "E:\\", is stored as "E:" under
        // its volume name, and a drive whose name lookup fails is left out.
        if (name != "A:\\" && name != "B:\\" && name != "C:\\") {
          StringBuilder mountPoint = new StringBuilder(1024);
          if (Native.GetVolumeNameForVolumeMountPoint(name, mountPoint, mountPoint.Capacity)) {
            _logicalDrives[mountPoint.ToString()] = name.Replace("\\", "");
          }
        }
      }
    }

    /// <summary>
    /// Each device found in this class is wrapped as a Volume.
    /// </summary>
    internal override Device CreateDevice(DeviceClass deviceClass, Native.SP_DEVINFO_DATA deviceInfoData, string path, int index) {
      return new Volume(deviceClass, deviceInfoData, path, index);
    }
  }
}

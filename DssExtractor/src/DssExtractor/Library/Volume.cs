using System;

namespace DssExtractor.Library {
  /// <summary>
  /// A storage volume device.
  /// </summary>
  public class Volume : Device {
    internal Volume(DeviceClass deviceClass, Native.SP_DEVINFO_DATA deviceInfoData, string path, int index)
      : base(deviceClass, deviceInfoData, path, index) {
    }
  }
}

using System;

namespace DssExtractor.Library {
  /// <summary>
  /// One device of a device class, at its device path.
  /// </summary>
  public class Device {
    private DeviceClass _deviceClass;
    private Native.SP_DEVINFO_DATA _deviceInfoData;
    private string _path;
    private int _index;

    internal Device(DeviceClass deviceClass, Native.SP_DEVINFO_DATA deviceInfoData, string path, int index) {
      _deviceClass = deviceClass;
      _deviceInfoData = deviceInfoData;
      _path = path;
      _index = index;
    }
  }
}

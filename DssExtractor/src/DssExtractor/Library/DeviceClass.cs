using System;

namespace DssExtractor.Library {
  /// <summary>
  /// A class of devices, named by its setup class GUID; subclasses make the device objects.
  /// </summary>
  public abstract class DeviceClass {
    private Guid _classGuid;

    protected DeviceClass(Guid classGuid) {
      _classGuid = classGuid;
    }

    internal abstract Device CreateDevice(DeviceClass deviceClass, Native.SP_DEVINFO_DATA deviceInfoData, string path, int index);
  }
}

/*
 * Holds the Win32 interop used by the device classes: the setup-API device record that Device
 * stores, and a kernel32 import writing a mount point's unique volume name into a caller-sized
 * buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DssExtractor.Library {
  internal static class Native {
    [StructLayout(LayoutKind.Sequential)]
    internal struct SP_DEVINFO_DATA {
      internal int cbSize;
      internal Guid classGuid;
      internal int devInst;
      internal IntPtr reserved;
    }

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern bool GetVolumeNameForVolumeMountPoint(string volumeName, StringBuilder uniqueVolumeName, int uniqueNameBufferCapacity);
  }
}

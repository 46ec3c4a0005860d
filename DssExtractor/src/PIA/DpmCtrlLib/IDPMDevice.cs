/*
 * Declares a COM interface, matched by its GUID, through which a device can synchronize its date
 * and time and report its drive letter as a BSTR string.
 */
using PIA.DpmCtrlLib;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
    [TypeIdentifier]
    [ComImport]
    [Guid("A4B49819-02FB-4818-AF63-E3F618AAA8C1")]
    public interface IDPMDevice
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void SynchronizeDateTime();
        [DispId(7)]
        string DriveLetter { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}

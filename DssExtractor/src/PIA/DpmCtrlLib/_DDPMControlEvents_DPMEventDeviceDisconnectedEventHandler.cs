/*
 * Signature for the COM event raised when a device disconnects, receiving that device's integer
 * id.
 */
using PIA.DpmCtrlLib;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
    [TypeIdentifier("fce552f7-3879-486f-bc3f-e247f0215e7d", "PIA.DpmCtrlLib._DDPMControlEvents_DPMEventDeviceDisconnectedEventHandler")]
    public delegate void _DDPMControlEvents_DPMEventDeviceDisconnectedEventHandler([In] int deviceId);

}

/*
 * Signature for the COM event raised when a device becomes ready, receiving its integer id.
 */
using PIA.DpmCtrlLib;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
    [TypeIdentifier("fce552f7-3879-486f-bc3f-e247f0215e7d", "PIA.DpmCtrlLib._DDPMControlEvents_DPMEventDeviceReadyEventHandler")]
    public delegate void _DDPMControlEvents_DPMEventDeviceReadyEventHandler([In] int deviceId);

}

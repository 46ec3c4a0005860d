/*
 * Signature for the COM error event, receiving the integer id of the device and an integer error
 * code.
 */
using PIA.DpmCtrlLib;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
    [TypeIdentifier("fce552f7-3879-486f-bc3f-e247f0215e7d", "PIA.DpmCtrlLib._DDPMControlEvents_DPMEventErrorEventHandler")]
    public delegate void _DDPMControlEvents_DPMEventErrorEventHandler([In] int deviceId, [In] int ErrorCode);

}

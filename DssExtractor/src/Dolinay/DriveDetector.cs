/*
 * Declares the handler signature for drive detector events, taking a sender and event arguments.
 */
using System.Windows.Forms;

#pragma warning disable 1591

namespace Dolinay
{
  public delegate void DriveDetectorEventHandler(object sender, DriveDetectorEventArgs e);
}

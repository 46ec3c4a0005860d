using System;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
	/// <summary>
	/// <para>Identifiers for the supported operating systems.</para>
	/// </summary>
	[Guid("8E99ACB1-0E7A-412D-A427-2057CD9EEDAA")]
	public enum dpmOS
	{
		/// <summary>
		/// Values start at 1, so zero is not a valid OS identifier; each later member is one higher
		/// than the previous.
		/// </summary>
		dpmOS_W98 = 1,
		dpmOS_W98ME,
		dpmOS_NT4,
		dpmOS_W2000,
		dpmOS_XP,
		dpmOS_LINUX,
	}
}

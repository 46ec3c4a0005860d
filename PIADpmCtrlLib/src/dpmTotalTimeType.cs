/*
 * Selects whether a total time means remaining or recorded time, with implicit values 0 and 1.
 */
using System;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
	/// <summary>
	/// <para>Total time indicator</para>
	/// </summary>
	[Guid("4B535E47-0F39-40FB-9B63-023D60802C58")]
	public enum dpmTotalTimeType
	{
		dpmTotalTimeRemaining,
		dpmTotalTimeRecorded,
	}
}

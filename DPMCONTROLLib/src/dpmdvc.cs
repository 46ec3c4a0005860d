/*
 * Declares COM-visible enums and a sequentially laid-out wave-format struct for the library's COM
 * interface, each with a fixed GUID.
 */
using System.Runtime.InteropServices;
using System;
using System.Runtime.InteropServices.ComTypes;

namespace DPMCONTROLLib
{
	#region DPMCE Public COM Enums
	[Guid("AE31EB06-8F1E-4848-90A8-2194C526520B")]
	public enum dpmSymbols
	{
		/// <summary>
		/// Members have no explicit values, so they number from zero in order, and reordering
		/// changes what COM clients receive.
		/// </summary>
		dpmTransfer,
		dpmSuccessful,
		dpmUnsuccessful,
		dpmConnected
	}
	[Guid("4B535E47-0F39-40FB-9B63-023D60802C58")]
	public enum dpmTotalTimeType
	{
		dpmTotalTimeRemaining,
		dpmTotalTimeRecorded
	}
	[Guid("AE31EB06-B41B-4EBD-A96C-4011CD5819C3")]
	public enum dpmVoiceCommandType
	{
		dpmTypeAlphanumeric,
		dpmTypeWord
	}
	#endregion

	#region DPMCE Public COM Structures
	[Guid("7D69D733-AC80-4F83-83A4-130DD5A3F3A4")]
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct dpmWAVEFORMATEX
	{
		public short wFormatTag;
		public short nChannels;
		public int nSamplesPerSec;
		public int nAvgBytesPerSec;
		public short nBlockAlign;
		public short wBitsPerSample;
		public short cbSize; 
		/// <summary>
		/// Marshaled as a fixed 32-byte inline block right after cbSize.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		public byte[] cbExtra; 
	}
	#endregion
}

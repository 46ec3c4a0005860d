/*
 * Describes a wave format for native interop. With 4-byte packing, the fields sit in order at
 * offsets 0 to 16, and the extra bytes start at 18, for 52 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
	/// <summary>
	/// <para>Structure definition for wave format.</para>
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[Guid("7D69D733-AC80-4F83-83A4-130DD5A3F3A4")]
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
		/// Marshaled inline as a fixed 32-byte block, not as a pointer.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] cbExtra;
	}
}

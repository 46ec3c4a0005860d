using System;

namespace PIA.DpmCtrlLib
{
	/// <summary>
	/// <para>Audio formats a recording can be converted to.</para>
	/// </summary>
	public enum dpmAudioFormat
	{
		dpmLatin1Mp3,
	}
}

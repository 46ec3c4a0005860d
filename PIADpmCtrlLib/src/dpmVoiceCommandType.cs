/*
 * Voice command types; by implicit numbering, alphanumeric is 0 and word is 1.
 */
using System;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
	[Guid("AE31EB06-B41B-4EBD-A96C-4011CD5819C3")]
	public enum dpmVoiceCommandType
	{
		dpmTypeAlphanumeric,
		dpmTypeWord,
	}
}

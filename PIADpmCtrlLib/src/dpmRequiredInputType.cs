/*
 * Lists the kinds of required input; the values are implicit, so None is 0 and UserStrings is 3.
 */
using System;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
	[Guid("8F577962-D4A4-4568-B890-C4F6DC84ED86")]
	public enum dpmRequiredInputType
	{
		dpmRequiredInputNone,
		dpmRequiredInputKeywords,
		dpmRequiredInputInstruction,
		dpmRequiredInputUserStrings,
	}
}

using System;
using System.Runtime.InteropServices;

namespace PIA.DpmCtrlLib
{
	/// <summary>
	/// Symbol identifiers with implicit values, from dpmTransfer at 0 through dpmConnected at 3.
	/// </summary>
	[Guid("AE31EB06-8F1E-4848-90A8-2194C526520B")]
	public enum dpmSymbols
	{
		dpmTransfer,
		dpmSuccessful,
		dpmUnsuccessful,
		dpmConnected,
	}
}

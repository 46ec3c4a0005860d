using System;

namespace PIA.DpmCtrlLib
{
	/// <summary>
	/// <para>The conversion members of the recorder maker's control component.</para>
	/// </summary>
	public interface DPMControl
	{
		void Initialize(bool showDialogs);
		void Convert(string source, string destination, dpmAudioFormat format, bool overwrite);
	}
}

// STAND-IN: replaces the recorder maker's COM conversion component, which this machine lacks (no
// COM here). It checks that the source is a DS2 file and writes the destination from the source's
// bytes. It decodes no audio: the destination is not a real MP3.
using System;
using System.IO;

namespace PIA.DpmCtrlLib
{
	public class DPMControlClass : DPMControl
	{
		static readonly byte[] Ds2Signature = { 0x03, (byte)'d', (byte)'s', (byte)'2' };

		public void Initialize(bool showDialogs)
		{
		}

		public void Convert(string source, string destination, dpmAudioFormat format, bool overwrite)
		{
			byte[] data = File.ReadAllBytes(source);
			for (int i = 0; i < Ds2Signature.Length; i++)
			{
				if (data.Length <= i || data[i] != Ds2Signature[i])
					throw new InvalidDataException(source + " is not a DS2 file");
			}
			using (FileStream fs = new FileStream(destination, overwrite ? FileMode.Create : FileMode.CreateNew))
				fs.Write(data, 0, data.Length);
		}
	}
}

/*
 * Declares a buffer-fill callback that can signal finished through its ref flag, and two format
 * codes.
 */
using System;

#pragma warning disable 1591

namespace WaveLib
{
  public delegate void BufferFillEventHandler(IntPtr data, int size, ref bool finished);

  public enum WaveFormats
  {
    Pcm = 1,
    Float = 3,
  }
}

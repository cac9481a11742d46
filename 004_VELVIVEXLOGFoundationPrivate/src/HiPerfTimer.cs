using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using VELVIVEX.LOG.Foundation.Private;

namespace VELVIVEX.LOG.Foundation.Private
{
	/// <summary>
	/// Provides a high performance timer using the native functions in Kernel32.dll wrapped
	/// in a .Net-friendly class.
	/// </summary>
	/// <remarks>
	/// <para>To use the HiPerfTimer, instantiate a new instance of the object. Call Start()
	/// to begin timing, and then call Stop() to stop timing.</para>
	/// <para>Start() and Stop() return the start and stop times. Duration returns the elapsed
	/// time in seconds.</para>
	/// </remarks>
	internal sealed class HiPerfTimer
	{
		private long startTime;
		private long stopTime;
		private long freq;

		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceFrequency(out long lpFrequency);

		public HiPerfTimer()
		{
			startTime = 0;
			stopTime  = 0;
			freq      = 0;

			// If the frequency query fails, freq stays zero and Duration then divides by zero,
			// which gives infinity or NaN rather than an exception.
			if (QueryPerformanceFrequency(out freq) == false)
			{
				LogMessages.Exception(new Win32Exception());
			}
		}

		public long Start()
		{
			QueryPerformanceCounter(out startTime);
			return startTime;
		}

		public long Stop()
		{
			QueryPerformanceCounter(out stopTime);
			return stopTime;
		}

		public double Duration
		{
			get
			{
				// The tick difference is divided by ticks per second. For example, 30000 ticks at
				// a frequency of 10000000 gives 0.003 seconds. The value is only meaningful after
				// both Start and Stop have been called.
				return (double)(stopTime - startTime)/freq;
			}
		}

		public long Frequency
		{
			get
			{
				// This queries the frequency again and also overwrites the cached value that
				// Duration uses.
				QueryPerformanceFrequency(out freq);
				return freq;
			}
		}
	}
}

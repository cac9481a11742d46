using System;

#pragma warning disable 472

namespace VELVIVEX.LOG.Foundation.Private
{
	#region CCCTimer
	/// <summary>
	/// This encapsulates a .net timers.timer object. 
	/// The tick event is encapsulated and every stop/start
	/// (or just start) bumps an internal 'tag' integer 
	/// </summary>
	public sealed class CCCTimer
	{
		/// <summary>
		/// A delegate to the elapsed function for the underlying timer
		/// </summary>
		public delegate void TimerDelegate (int tag_);

		/// <summary>
		/// An event that forwards on invocations from the underlying.
		/// Only really care about 'x' of these at any one point
		/// </summary>
		public event TimerDelegate TimerElapsed;

		/// <summary>
		/// The underlying .net mechanism to get the timed events
		/// </summary>
		private System.Timers.Timer Timer_;

		/// <summary>
		/// The tag/'timer start count' identifier
		/// </summary>
		private int tag = 0;

		/// <summary>
		/// An enable/disable flag
		/// </summary>
		private bool enabled_ = false;

		/// <summary>
		/// A simple mechanism to indicate by invoking StartTimer whether or not this instance
		/// is enabled (or has been started by invoking it)
		/// </summary>
		public bool Enabled {
			get {
				return enabled_;
			}
		}

		/// <summary>
		/// A simple accessor to determine which timer invocation instance we are listing to.
		/// 
		/// To check for a 'valid' invocation the 'tag' valued returned by ticking the event
		/// MUST match the value returned by this accessor. If it does not, then ignore it as
		/// that means a rouge tick arrived and we've already finished that invocation.
		/// </summary>
		public int Tag {
			get {
				return tag;
			}
		}

		/// <summary>
		/// Prepares the underlying resources and .net timer mechanisms
		/// </summary>
		public CCCTimer ()
		{
			// StartTimer replaces this timer with one of its own; until then Stop and Dispose act
			// on this one.
			this.Timer_ = new System.Timers.Timer();
		}
		
		/// <summary>
		/// This 'starts' the timer and will generate an event. You could restart it if you wanted to
		/// 
		/// See above for how to make sure any uneccessary events are ignored.
		/// </summary>
		/// <param name="interval_">Number of seconds to wait - in seconds</param>
		public void StartTimer (int interval_)
		{
			// every invocation of start gets a new tag (for signal identification)
			tag++;

			// Each start runs a timer of its own whose tick carries the tag of that start, so a tick
			// of an earlier start that is still pending or running does not match Tag.
			int startTag = tag;
			this.Timer_.Dispose();
			this.Timer_ = new System.Timers.Timer();
			// With AutoReset off each Start produces at most one Elapsed event, so a restart is
			// needed for another tick.
			this.Timer_.AutoReset = false; // we need one shot events, like this
			this.Timer_.Elapsed += delegate { Timer_Elapsed(startTag); }; // setup the callback

			// Seconds are converted to milliseconds, so 5 becomes 5000. A value of zero or less
			// makes the Interval setter throw, after the tag has already been bumped.
			this.Timer_.Interval = interval_ * 1000;
			enabled_ = true;
			this.Timer_.Start();
		}

		/// <summary>
		/// This 'Stops' the timer dead. Make sure you pay atention to the 'Tag' and the signals returned!
		/// </summary>
		public void StopTimer ()
		{
			enabled_ = false;
			this.Timer_.Stop();
		}

		public void Dispose ()
		{
			// Stop comes before Dispose so no further Elapsed event is raised while the timer is
			// torn down.
			Timer_.Stop();
			Timer_.Dispose();
		}
		
		/// <summary>
		/// Private callback from internals. Forwards the fact.
		/// </summary>
		/// <param name="tag_">The tag of the start that this tick belongs to.</param>
		private void Timer_Elapsed (int tag_)
		{
			// Copying the delegate first means a handler removed on another thread between the
			// null check and the call cannot cause a null invocation.
			TimerDelegate temp = TimerElapsed;
			if (temp != null)
				temp (tag_);
		}
	}
	#endregion
}

using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using VELVIVEX.LOG.Foundation.Implementation.Private;

namespace VELVIVEX.LOG.Foundation.Implementation
{
	/// <summary>
	/// Writes each entry of LogMessages as a formatted SLog to System.Diagnostics.Trace.
	/// </summary>
	public class LogMessage : LogMessages
	{
		/// <summary>
		/// Frames between the SLog constructor and the caller of LogMessages: this method and the
		/// static LogMessages call.
		/// </summary>
		protected override void LogErrorImpl(string message)
		{
			Trace.Write(new SLog(MessageType.MessageError, message, -1).ToString());
		}

		/// <summary>
		/// The four-argument SLog constructor adds a frame of its own; the full text keeps the
		/// exception with its stack.
		/// </summary>
		protected override void ExceptionImpl(System.Exception e, string message)
		{
			string text = (message == null) ? e.Message : message + " " + e.Message;
			Trace.Write(new SLog(MessageType.MessageException, text, 0, e.ToString() + "\r\n").ToString());
		}

		/// <summary>
		/// Tabular data (memory, screens) of the implementation classes; "Called by" names the
		/// method that calls this one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LogTabularData(string text)
		{
			Trace.Write(new SLog(MessageType.MessageTabularData, text, -2).ToString());
		}
	}
}

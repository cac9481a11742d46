/*
 * Builds one serializable log entry that records the time, app domain, thread, process and calling
 * method, and renders it as text. The constructor numbers each entry from a shared counter. It
 * sets the message and type before walking the stack, so a failed lookup leaves the caller fields
 * at their defaults. ToString writes a header line, a caller line, the optional full message and a
 * separator.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Text;

namespace VELVIVEX.LOG.Foundation.Implementation.Private
{
	[Serializable]
	public sealed class SLog
    {
		public readonly int MyCounter;
		public MessageType MessageType;

		public DateTime LogTime = DateTime.Now;
		public string DomainName = AppDomain.CurrentDomain.FriendlyName;
		public string ThreadName = Thread.CurrentThread.Name+Thread.CurrentThread.ManagedThreadId;
		public int    ProcessID = Process.GetCurrentProcess().Id;
		public string AssemblyName = "TBD";
		public string ClassName    = "TBD";
		public string MethodName   = "TBD";
		public string Message      = "TBD";

		public string FullMessage;

		public SLog(MessageType inMessageType_, string logInfo_, int extraDepth_) 
		{
			// The atomic increment keeps entry numbers distinct across threads, and the first
			// entry gets 1.
			MyCounter = Interlocked.Increment(ref counter);
			try
			{
				// Out-of-range depths fall back to 0, so the frame index below stays between 2 and
				// 7.
				if(extraDepth_ < -2 || extraDepth_ > 3)
				{
					extraDepth_ = 0;
				}

				// Null and empty messages get placeholder text so the formatted line never has a
				// blank message. Message and type are set before the frame lookup, which can fail.
				Message = logInfo_ == null ? "--No message--" : logInfo_.Length == 0 ? "--Empty message--" : logInfo_;
				MessageType = inMessageType_;

				StackTrace st = new StackTrace();
				// Frame 0 is this constructor, so depth 0 reads frame 4. An index past the top of
				// the stack yields null, and the next line then throws into the catch.
				StackFrame sf = st.GetFrame(4 + extraDepth_);
                MethodBase mb = sf.GetMethod();

				MethodName = mb.Name;
				AssemblyName = mb.ReflectedType.Assembly.FullName;
				ClassName = mb.ReflectedType.FullName;
			}
			catch(Exception e)
			{
				e.ToString();
			}
		}

		public SLog(MessageType messageType, string message, int extraDepth, string messageFull):this(messageType, message, extraDepth)
		{
			this.FullMessage = messageFull;
		}

		private static int counter;
        /// <summary>
        /// This method returns a log messages in string format, so it can be displayed/logged.
        /// </summary>
        /// <returns>
        /// A string containing the log message.
        /// </returns>
        public sealed override string ToString() 
		{
			StringBuilder sb = new StringBuilder(512);

			StringBuilder sbMessage = new StringBuilder(Message);
			// Line breaks become dashes so the whole message stays on the header line.
			sbMessage.Replace('\r', '-');
			sbMessage.Replace('\n', '-');
			
			// For example, counter 42 prints as 0000000042, followed by the time as year-month-day
			// hour:minute:second:millisecond.
			sb.AppendFormat("{0,10:0000000000}: {1,4:0000}-{2,2:00}-{3,2:00} {4,2:00}:{5,2:00}:{6,2:00}:{7,3:000}    {8}\r\n",
				MyCounter,
				LogTime.Year, LogTime.Month, LogTime.Day, LogTime.Hour, LogTime.Minute, LogTime.Second, LogTime.Millisecond,     
				sbMessage);
			
			StringBuilder sbExtraMessage = new StringBuilder(128);
			
			// Tabular data gets an empty separator line, immediate messages get 120 dashes, and
			// all other types get 120 asterisks.
			if(MessageType.MessageTabularData != this.MessageType)
			{
				char c = '*';
				if(MessageType.MessageImmediate == this.MessageType) 
					c = '-';
				for(int i =0; i<120;i++)
					sbExtraMessage.Append(c);
			}

			StringBuilder sbTemp = new StringBuilder(128);
			sbTemp.AppendFormat("{0}::{1}", ClassName, MethodName);

			sb.AppendFormat(" {0,-11}Called by: {1,-96} processID:{2,5:00000} threadID:({3,-16}) domainName:({4,-27}) assemblyName:({5})\r\n",
				this.MessageType, sbTemp,
				ProcessID, ThreadName, DomainName, AssemblyName);
			
			// The full message is appended unchanged and keeps its own line breaks.
			if(FullMessage != null)
			{
				sb.Append(FullMessage);
			}
			sb.AppendFormat("{0}\r\n", sbExtraMessage);

			return sb.ToString();
		}
	}
}

/*
 * Hosts and reaches remote objects over an IPC channel. Initialisation registers the channel under
 * a port name, publishing marshals an object at publishType/objName and remembers it so
 * unpublishing can disconnect it, and connecting builds a proxy to the Services path of the port
 * without the extra name. The class also logs process memory on a repeating timer and forces
 * garbage collection and working-set trimming. DDInitialize must run before publishing, and
 * DestroyMe unregisters the channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using VELVIVEX.LOG.Foundation.Private;

namespace VELVIVEX.LOG.Foundation.Implementation
{
	/// <summary>
	/// Distributed communications over .NET Remoting's IpcChannel. The process initialised with an
	/// empty extra name serves the published objects under the port name "ACE".
	/// </summary>
	public class Communication : Communications
	{
		private const string PortName = "ACE";
		private const int MOMSeconds = 10;

		private IpcChannel channel = null;
		private CCCTimer momTimer = null;
		private readonly Dictionary<string, MarshalByRefObject> published = new Dictionary<string, MarshalByRefObject>();

		public override void DDInitialize(bool locally, string extraName)
		{
			IDictionary properties = new Hashtable();
			// With an empty extraName the port is plain "ACE", the one ConnectToObjectImpl dials;
			// any other suffix makes a port that this class's connections do not reach.
			properties["portName"] = PortName + extraName;
			if (!locally)
			{
				// Open to every user of the machine.
				properties["authorizedGroup"] = new SecurityIdentifier(WellKnownSidType.WorldSid, null).Translate(typeof(NTAccount)).Value;
			}

			channel = new IpcChannel(properties, null, null);
			ChannelServices.RegisterChannel(channel, false);
		}

		protected override void DestroyMe()
		{
			if (channel != null)
			{
				ChannelServices.UnregisterChannel(channel);
				// Cleared so a second Destroy does nothing.
				channel = null;
			}
		}

		protected override bool PublishObjectImpl(IMBRO obj, string publishType, string objName)
		{
			try
			{
				string uri = publishType + "/" + objName;
				RemotingServices.Marshal((MarshalByRefObject)obj, uri);
				// Kept by URI because UnPublishObjectImpl must hand the object itself to
				// Disconnect.
				published[uri] = (MarshalByRefObject)obj;
				return true;
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, "PublishObject " + objName);
				return false;
			}
		}

		protected override bool UnPublishObjectImpl(string publishType, string objName)
		{
			try
			{
				string uri = publishType + "/" + objName;
				// An unknown URI throws KeyNotFoundException here, which is logged and gives
				// false.
				bool disconnected = RemotingServices.Disconnect(published[uri]);
				published.Remove(uri);
				return disconnected;
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, "UnPublishObject " + objName);
				return false;
			}
		}

		protected override IMBRO ConnectToObjectImpl(string objName)
		{
			try
			{
				// Activator.GetObject only builds a proxy, so a missing server shows up at the
				// first call on it rather than here.
				return (IMBRO)Activator.GetObject(typeof(IMBRO), "ipc://" + PortName + "/Services/" + objName);
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, "ConnectToObject " + objName);
				return null;
			}
		}

		/// <summary>
		/// {"start"} logs the process's memory every 10 seconds until {"stop"}.
		/// </summary>
		protected override void CallMOMImpl(string[] args)
		{
			if (args == null || args.Length == 0)
			{
				return;
			}

			// A second start while running and a stop while stopped are ignored, as is any other
			// first argument.
			if (args[0] == "start" && momTimer == null)
			{
				momTimer = new CCCTimer();
				momTimer.TimerElapsed += MOMTick;
				momTimer.StartTimer(MOMSeconds);
			}
			else if (args[0] == "stop" && momTimer != null)
			{
				momTimer.StopTimer();
				momTimer.Dispose();
				momTimer = null;
			}
		}

		private void MOMTick(int tag)
		{
			// Read once so the checks and the restart act on one instance even if stop clears the
			// field meanwhile.
			CCCTimer timer = momTimer;
			// A tick of a stopped or restarted timer is ignored.
			if (timer == null || !timer.Enabled || tag != timer.Tag)
			{
				return;
			}

			using (Process process = Process.GetCurrentProcess())
			{
				LogMessage.LogTabularData(string.Format("MOM: working set {0}, private {1}, managed heap {2}",
					process.WorkingSet64, process.PrivateMemorySize64, GC.GetTotalMemory(false)));
			}
			// Each tick starts the timer again, so logging goes on until stop.
			timer.StartTimer(MOMSeconds);
		}

		protected override void TrimGCImpl()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			// The second collection frees objects whose finalizers ran in between.
			GC.Collect();
		}

		protected override void TrimWSImpl()
		{
			TrimGCImpl();
			try
			{
				// Setting the limit asks the OS to trim the working set down to it.
				using (Process process = Process.GetCurrentProcess())
				{
					process.MaxWorkingSet = process.MaxWorkingSet;
				}
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, "TrimWS");
			}
		}
	}
}

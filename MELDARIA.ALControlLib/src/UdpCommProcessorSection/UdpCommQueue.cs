/*
 * Keeps pending UDP control commands in a first-in, first-out list shared between threads. Push
 * adds at the end, Pop takes from the front, and RemoveCommand pulls out a command by its code,
 * each under one private lock.
 */
using System.Net;
using System.Collections.Generic;
using MELDARIA.ALControlLib.Common;
using System;

namespace MELDARIA.ALControlLib.UdpCommProcessorSection
{
	public sealed class UdpCommQueue
	{
		// コマンドキュー
		public int QueueCount
        {
			get { return _list.Count; }
		}
		
		public bool IsEmpty
        {
			get { return QueueCount == 0; }
		}
		
		public void Clear()
		{
			lock (_lock)
			{
				_list.Clear();
			}
		}
		
		public Boolean Push(UdpControlCommand item)
		{
		    if (item == null)
		    {
		        return false;
		    }
		    
			lock (_lock)
			{
				_list.Add(item);
			}
			return true;
		}
		
		public UdpControlCommand Pop()
		{
			lock(_lock)
			{
			    // An empty queue yields null rather than throwing, so callers must check the
			    // result.
			    if (IsEmpty)
			    {
			        return null;
			    }
			    
				UdpControlCommand ucc;
				try
				{
					ucc = _list[0];
					_list.RemoveAt(0);
				}
				catch(Exception)
				{
					ucc = null;
				}
				return ucc;
			}
		}
		
		public UdpControlCommand RemoveCommand(UInt16 controlCommand)
		{
			lock(_lock)
			{
			    // Find returns the first match or null; only that one is removed, and null is
			    // returned when nothing matches.
			    UdpControlCommand removed = _list.Find((UdpControlCommand item) => item.ControlCommand == controlCommand);
			    _list.Remove(removed);
			    return removed;
			}

		}
		
		internal UdpControlCommand CreateCommand(IPAddress localIp, UInt16 command, UInt16 seq_id, UInt16 dev_id = 0, DeviceScanConstant.ControlIdENUM control_id = DeviceScanConstant.ControlIdENUM.Reset,  Object param = null)
		{
			// Builds a command without queuing it; it joins the queue only once passed to Push.
			return new UdpControlCommand(localIp, command, seq_id, dev_id, control_id, param);
		}

		private readonly Object _lock = new Object();
		private readonly List<UdpControlCommand> _list = new List<UdpControlCommand>();
	}
}

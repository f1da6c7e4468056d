/*
 * Runs one UDP exchange with speaker units at a time. The exchanges are unit scans, writing new
 * LAN settings to a unit and then rebooting it, rescanning for units that should reappear at their
 * written addresses, and single control commands. A public request starts at once when _current is
 * null and is otherwise pushed onto _queue. When the running command ends, its Terminate method
 * clears _current, stops the timers, releases the UDP client and starts the next queued command,
 * then reports the result asynchronously through a callback the caller registered. Progress is
 * driven by three System.Timers timers (scan resends, ack timeouts with retries, reboot wait) and
 * by the UDP send, receive and error callbacks, all of which take _lock before touching _current,
 * the queue or the counters.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Timers;

using MELDARIA.ALControlLib.Common;

using MELDARIA.ALControlLib.Interface;
using MELDARIA.ALControlLib.UdpCommProcessorSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.DeviceScanProcessorSection
{
    #region DEVICE_SCAN_PROCESSOR_ENGINE
    /// <summary>
    /// DeviceScanProcessorEngineクラス
    /// </summary>
    internal sealed class DeviceScanProcessorEngine : IDeviceScanProcessor
    {
		/// <summary>
		/// Dispose済みか取得
		/// </summary>
		public bool IsAlreadyDisposed { get { return (_isDisposed); } }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DeviceScanProcessorEngine()
		{
			// The flag is checked without the lock by every public method and by every timer or
			// UDP handler, so after Dispose they return early instead of touching disposed timers.
			_isDisposed = false;

			// Single monitor guarding _current, _queue and both counters. Monitor locks are
			// reentrant, so the Terminate and handler methods can lock again while their caller
			// already holds it.
			_lock = new object();

			// Keeps the default AutoReset of true, so it ticks at the scan interval until
			// StopScanTimer. Each tick either resends a scan or ends the command once _scanCounter
			// runs out.
			_scanTimer = new System.Timers.Timer();
			// Elapsed is raised on a thread-pool thread, so the handler can run at the same time
			// as a UDP callback or a public call, which is why each handler takes _lock.
			_scanTimer.Elapsed += (x, y) => OnScanTimerFired();

			_controlTimer = new System.Timers.Timer();
			// One-shot, so the ack timeout fires once per send. Every send path calls
			// StartControlTimer again, so retries are paced by sends rather than by a free-running
			// clock.
			_controlTimer.AutoReset = false;
			_controlTimer.Elapsed += (x, y) => OnControlTimerFired();

			// Also repeats by default, but OnResetTimerFiredIPChanging stops it on its first tick,
			// so it waits one reboot interval.
			_resetTimer = new System.Timers.Timer();
			_resetTimer.Elapsed += (x, y) => OnResetTimerFired();

			_current = null;
			// Holds requests that arrive while a command is running; RequestNextCommand pops them
			// one by one as each running command ends.
			_queue = new UdpCommQueue();

			// Created once for the engine's lifetime. Each command binds it with Prepare and
			// releases it with Terminate, and only Dispose(true) disposes it.
			_udpCommProcessor = new UdpCommProcessor();
			// Send completion, receive and error are the only ways that device traffic re-enters
			// the engine. Each of these handlers dispatches on _current.ControlCommand.
			_udpCommProcessor.SetSendCompleteCallback(UdpSendCompleteCallback);
			_udpCommProcessor.SetReceiveCallback(UdpReceiveCallback);
			_udpCommProcessor.SetErrorCallback(UdpErrorCallback);
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~DeviceScanProcessorEngine()
		{
			//アンマネージドリソースの開放
			Dispose(false);
		}

        #region インターフェース接続関数
		/// <summary>
		/// 使用済みのリソースを解放する
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Finalization is suppressed because Dispose(true) has already released the timers and
			// the UDP processor; the finalizer path, Dispose(false), only sets the flag.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// SetScanCompleteCallback
		/// </summary>
		public void SetScanCompleteCallback(SpeakerControlScanCompleteCallback callback)
		{
			// This callback and the other three are stored as given and later invoked with
			// BeginInvoke, so each must be set before a command of its kind can end.
			ScanCompleteCallback = callback;
		}

		/// <summary>
		/// SetIpChangeCompleteCallback
		/// </summary>
		public void SetIpChangeCompleteCallback(SpeakerControlIpChangingCompleteCallback callback)
		{
			IpChangeCompleteCallback = callback;
		}

		/// <summary>
		/// SetControlCompleteCallback
		/// </summary>
		public void SetControlCompleteCallback(SpeakerControlUdpCommandCompleteCallback callback)
		{
			ControlCompleteCallback = callback;
		}

		/// <summary>
		/// SetDetectSpeakerUnitCallback
		/// </summary>
		public void SetDetectSpeakerUnitCallback(SpeakerControlDetectSpeakerUnitCallback callback)
		{
			DetectSpeakerUnitCallback = callback;
		}

		/// <summary>
		/// ScanUnit
		/// </summary>
		public int ScanUnit(IPAddress localIp, ushort seq_id)
		{
			// A nonzero return means the request was rejected outright. NO_ERROR means it was
			// started or queued, and the outcome then arrives through the scan-complete callback.
			if (IsAlreadyDisposed) { return (RESULT_ALREADY_DISPOSED); }

			lock(_lock){
				if (localIp == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}
				if (_udpCommProcessor == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}

				// Ends a scan that is already running, or drops one waiting in the queue, without
				// a callback, because RESULT_ERROR suppresses the notice; a new scan thus replaces
				// an older one. Ending a running scan also starts the next queued command, which
				// can make _current non-null again before the busy check below.
				TerminateScanUnit(RESULT_ERROR);

				//新規開始を登録
				var command = _queue.CreateCommand(localIp, (int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit, seq_id, 0, DeviceScanConstant.ControlIdENUM.Reset, null);
				// The command carries the local address, kind, sequence id and device id (0 here,
				// since a scan targets no single unit), and these are read back later through
				// LocalIP, SequenceID and DeviceID.
				if (command == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}

				//ビジー
				if (_current != null)
				{
					//追加は完了
					_queue.Push(command);
					// Queued: NO_ERROR here means accepted, not sent. RequestNextCommand starts
					// the command when the running one ends.
					return (ErrorCode.NO_ERROR);
				}

				//実行
				_current = command;

				//依存関係の準備
				int res = PrepareUdpClient();
				// _current is set before PrepareUdpClient because that method binds to
				// _current.LocalIP. On failure _current is cleared again so the engine stays idle,
				// and the caller gets RESULT_ERROR with no callback.
				if (res != ErrorCode.NO_ERROR)
				{
					_current = null;
					TerminateUdpClient();
					return (RESULT_ERROR);
				}

				//送信
				res = UdpScanUnit(localIp);
				// The scan timer starts only after the first packet is out, so a failed first send
				// leaves no timer running.
				if (res != ErrorCode.NO_ERROR)
				{
					_current = null;
					TerminateUdpClient();
					return (RESULT_ERROR);
				}

				//リトライタイマーを開始
				_scanCounter = (UInt16)(GetSearchUnitScanCount());
				StartScanTimer(GetSearchUnitScanInterval());

				return (ErrorCode.NO_ERROR);
			}
		}

		/// <summary>
		/// TerminateScanUnit
		/// </summary>
		public void TerminateScanUnit()
		{
			if (IsAlreadyDisposed) { return; }

			lock(_lock){
				// Public cancel. It ends a running scan or drops a queued one, and never invokes
				// the scan-complete callback because RESULT_ERROR is passed.
				TerminateScanUnit(RESULT_ERROR);
			}
		}

		/// <summary>
		/// ChangeIP
		/// </summary>
		public int ChangeIP(IPAddress localIp, ushort seq_id, ushort device_id)
		{
			if (IsAlreadyDisposed) { return (RESULT_ALREADY_DISPOSED); }

			lock(_lock){
				if (localIp == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}
				// The device must be known before anything is queued. It is looked up again in
				// UdpChangeIp when the command actually runs and on each retry.
				if (GetDeviceInformation(device_id) == null)
				{
					return (RESULT_UNKNOWN_DEVICE);
				}
				if (_udpCommProcessor == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}

				//新規開始を登録
				var command = _queue.CreateCommand(localIp, (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp, seq_id, device_id, DeviceScanConstant.ControlIdENUM.Reset, null);
				if (command == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}

				//ビジー
				if (_current != null)
				{
					//追加は完了
					_queue.Push(command);
					return (ErrorCode.NO_ERROR);
				}

				//実行
				_current = command;

				//依存関係の準備
				int res = PrepareUdpClient();
				// Same start-up order as ScanUnit: first _current, then the UDP client bound to
				// its local address.
				if (res != ErrorCode.NO_ERROR)
				{
					_current = null;
					TerminateUdpClient();
					return (RESULT_ERROR);
				}

				//リトライ回数取得
				_retryCounter = GetCommandRetryMax();

				//送信
				res = UdpChangeIp(localIp, device_id);
				// _retryCounter was loaded before the send because UdpChangeIp arms the control
				// timer once the packet is out, and the first timeout counts down from that value.
				if (res != ErrorCode.NO_ERROR)
				{
					_current = null;
					TerminateUdpClient();
					return (RESULT_ERROR);
				}

				//ステータスを変更
				UpdateDeviceChangeIpStatus(device_id, SpeakerStatusConstant.IPChangingStatusENUM.WaitWriteAck);

				// The status becomes WaitWriteAck only after the write packet is sent; a queued
				// ChangeIp gets the same status in DoRequestNextCommand. The write-ack handler
				// ignores acks unless the device is in this state.
				return (ErrorCode.NO_ERROR);
			}
		}

		/// <summary>
		/// ChangeIpScanning
		/// </summary>
		public int ChangeIpScanning(IPAddress localIp, ushort seq_id, List<ushort> devices)
		{
			if (IsAlreadyDisposed) { return (RESULT_ALREADY_DISPOSED); }

			lock(_lock){
				if (localIp == null || devices == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}
				// An empty list is rejected, since the rescan ends successfully only when the list
				// becomes empty.
				if (devices.Count <= 0)
				{
					return (RESULT_SYSTEM_ERROR);
				}
				if (_udpCommProcessor == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}

				//新規開始を登録
				var command = _queue.CreateCommand(localIp, (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning, seq_id, 0, DeviceScanConstant.ControlIdENUM.Reset, devices);
				// The device list travels as the command's Param. It is read back with an as-cast,
				// and entries are removed from it as units reappear.
				if (command == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}

				//ビジー
				if (_current != null)
				{
					//追加は完了
					_queue.Push(command);
					return (ErrorCode.NO_ERROR);
				}

				//実行
				_current = command;

				//依存関係の準備
				int res = PrepareUdpClient();
				if (res != ErrorCode.NO_ERROR)
				{
					_current = null;
					TerminateUdpClient();
					return (RESULT_ERROR);
				}

				//送信
				res = UdpChangeIpScanning(devices);
				// UdpChangeIpScanning sends nothing yet. It marks each listed device Scanning and
				// starts the reset timer, so the first scan packet goes out only after the reboot
				// interval.
				if (res != ErrorCode.NO_ERROR)
				{
					_current = null;
					TerminateUdpClient();
					return (RESULT_ERROR);
				}

				// The outcome comes later through the IP-change callback. It reports NO_ERROR when
				// every listed device has been seen at its new address, and RESULT_SCAN_COMPLETE
				// when the scan count runs out first.
				return (ErrorCode.NO_ERROR);
			}
		}

		/// <summary>
		/// ControlCommand
		/// </summary>
		public int ControlCommand(IPAddress localIp, ushort seq_id, ushort device_id, ALControlLibIF.UdpControlId control_id)
		{
			if (IsAlreadyDisposed) { return (RESULT_ALREADY_DISPOSED); }

			lock(_lock){
				if (localIp == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}
				if (GetDeviceInformation(device_id) == null)
				{
					return (RESULT_UNKNOWN_DEVICE);
				}
				if (_udpCommProcessor == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}

				//新規開始を登録
				var command = _queue.CreateCommand(localIp, (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand, seq_id, device_id, (DeviceScanConstant.ControlIdENUM)control_id, null);
				if (command == null)
				{
					return (RESULT_SYSTEM_ERROR);
				}

				//ビジー
				if (_current != null)
				{
					//追加は完了
					_queue.Push(command);
					return (ErrorCode.NO_ERROR);
				}

				//実行
				_current = command;

				//依存関係の準備
				int res = PrepareUdpClient();
				if (res != ErrorCode.NO_ERROR)
				{
					_current = null;
					TerminateUdpClient();
					return (RESULT_ERROR);
				}

				//リトライ回数取得
				_retryCounter = GetCommandRetryMax();

				//送信
				res = UdpControlCommand(localIp, device_id, (DeviceScanConstant.ControlIdENUM)control_id);
				// The public control id was cast by numeric value into
				// DeviceScanConstant.ControlIdENUM and becomes a byte in the packet. Unlike
				// ChangeIP, no device status changes here; completion depends only on a control
				// ack or on the retries running out.
				if (res != ErrorCode.NO_ERROR)
				{
					_current = null;
					TerminateUdpClient();
					return (RESULT_ERROR);
				}

				return (ErrorCode.NO_ERROR);
			}
		}
		#endregion

        #region 内部関数
		/// <summary>
		/// TerminateScanUnit
		/// </summary>
		private void TerminateScanUnit(int result)
		{
			if (IsAlreadyDisposed) { return; }

			lock(_lock){
				ushort seq_id;

				// Only a running scan is ended here. Its sequence id is saved before _current is
				// cleared, because RequestNextCommand below overwrites _current with the next
				// queued command.
				if (_current != null && _current.ControlCommand == (int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit)
				{
					//送信中だった
					seq_id = _current.SequenceID;

					//実行を終了
					_current = null;

					//依存関係の終了
					StopScanTimer();
					// A timer tick already dispatched will find _current cleared or replaced and
					// will stop or ignore itself, so stopping here and releasing the client is
					// enough.
					TerminateUdpClient();

					//キューに次があれば送信開始
					RequestNextCommand();
				}
				else
				{
					//戻りがキャンセルで終わってる可能性
					var data = _queue.RemoveCommand((int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit);
					// When the scan is not running, it may still be waiting in the queue, so it is
					// removed there; if none is found, there is nothing to report.
					if (data == null)
					{
						return;
					}

					seq_id = data.SequenceID;
				}

				// RESULT_ERROR marks a silent cancel. Every other result, including NO_ERROR from
				// an exhausted scan count, is reported with the saved sequence id. BeginInvoke
				// runs the callback asynchronously, so the handler does not run on this thread
				// inside _lock.
				if (result != RESULT_ERROR)
				{
					//完了通知
					ScanCompleteCallback.BeginInvoke((UInt16)result, seq_id, null, null);
				}
			}
		}

		/// <summary>
		/// TerminateChangeIP
		/// </summary>
		private void TerminateChangeIP(int result)
		{
			if (IsAlreadyDisposed) { return; }

			lock(_lock){
				ushort seq_id;
				ushort device_id;

				// Only a running ChangeIp is ended; unlike the scan version, this method does not
				// search the queue.
				if (_current != null && _current.ControlCommand == (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp)
				{
					//送信中だった
					seq_id = _current.SequenceID;
					device_id = _current.DeviceID;

					//実行を終了
					_current = null;

					//依存関係の終了
					StopControlTimer();
					StopResetTimer();
					StopScanTimer();
					// All three timers are stopped whichever one this command used, so nothing
					// armed for it fires against the next command. The next command is started
					// before the result is reported, so the callback may arrive while the engine
					// is already busy again.
					TerminateUdpClient();

					//キューに次があれば送信開始
					RequestNextCommand();

					//完了通知
					IpChangeCompleteCallback.BeginInvoke((UInt16)result, seq_id, device_id, null, null);
				}
			}
		}

		/// <summary>
		/// TerminateChangeIpScanning
		/// </summary>
		private void TerminateChangeIpScanning(int result)
		{
			if (IsAlreadyDisposed) { return; }

			lock(_lock){
				ushort seq_id;
				ushort device_id;

				// A running rescan is ended here. Otherwise the else branch looks in the queue for
				// a waiting command of the ChangeIp kind and reports that one with the given
				// result.
				if (_current != null && _current.ControlCommand == (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning)
				{
					//送信中だった
					seq_id = _current.SequenceID;
					// A rescan command was created with device id 0, so the IP-change callback
					// receives device 0 for a rescan.
					device_id = _current.DeviceID;

					//実行を終了
					_current = null;

					//依存関係の終了
					StopControlTimer();
					// Devices still left in the list keep their Scanning status; only the timers
					// and the UDP client are reset here.
					StopResetTimer();
					StopScanTimer();
					TerminateUdpClient();

					//キューに次があれば送信開始
					RequestNextCommand();
				}
				else
				{
					//戻りがキャンセルで終わってる可能性
					var data = _queue.RemoveCommand((int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp);
					if (data == null)
					{
						return;
					}

					seq_id = data.SequenceID;
					device_id = data.DeviceID;
				}

				//完了通知
				IpChangeCompleteCallback.BeginInvoke((UInt16)result, seq_id, device_id, null, null);
			}
		}

		/// <summary>
		/// TerminateControl
		/// </summary>
		private void TerminateControl(int result)
		{
			if (IsAlreadyDisposed) { return; }

			lock(_lock){
				ushort seq_id;
				ushort device_id;

				if (_current != null && _current.ControlCommand == (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand)
				{
					//送信中だった
					seq_id = _current.SequenceID;
					// The sequence and device ids are saved before _current is cleared, and
					// ControlCompleteCallback gets them only after the next queued command has
					// been started.
					device_id = _current.DeviceID;

					//実行を終了
					_current = null;

					//依存関係を終了
					StopControlTimer();
					StopResetTimer();
					StopScanTimer();
					TerminateUdpClient();

					//キューに次があれば開始
					RequestNextCommand();

					//完了通知
					ControlCompleteCallback.BeginInvoke((UInt16)result, seq_id, device_id, null, null);
				}
			}
		}

		/// <summary>
		/// PrepareUdpClient
		/// </summary>
		private int PrepareUdpClient()
		{
			// Requires _current to be set, since the local endpoint is built from _current.LocalIP
			// and the configured local port.
			if (_udpCommProcessor == null)
			{
				return (RESULT_SYSTEM_ERROR);
			}
			if (_udpCommProcessor.IsAlreadyDisposed)
			{
				return (RESULT_ALREADY_DISPOSED);
			}

			IPEndPoint localEp;
			try
			{
				// IPEndPoint throws for a null address or for a port outside 0 to 65535; either
				// case becomes RESULT_ERROR.
				localEp = new IPEndPoint(_current.LocalIP, GetLocalPort());
			}
			catch (Exception)
			{
				return (RESULT_ERROR);
			}

			// The processor's own result code is passed back unchanged, and callers compare it
			// only against NO_ERROR.
			return (_udpCommProcessor.Prepare(localEp));
		}

		/// <summary>
		/// TerminateUdpClient
		/// </summary>
		private void TerminateUdpClient()
		{
			if (_udpCommProcessor != null)
			{
				// Called at every end of a command and on every failed start, so the UDP processor
				// is prepared only while a command runs.
				_udpCommProcessor.Terminate();
			}
		}

		/// <summary>
		/// UdpScanUnit
		/// </summary>
		private int UdpScanUnit(IPAddress localIp)
		{
			byte[] buffer = new byte[SCAN_COMMAND_BUFFER_SIZE];

			// The builder writes into buffer from offset 0 and returns the packet length, or -1 if
			// it cannot build the packet; only that many bytes are sent.
			int length = DeviceScanCommandProcessor.CreateFormatScanning(localIp, buffer, 0, SCAN_COMMAND_BUFFER_SIZE);
			if (length == -1)
			{
				return (RESULT_ERROR);
			}

			// Used for the first scan and for every scan-timer tick, in both search and rescan
			// mode.
			bool is_sent = SendRequestUdp(length, buffer);
			if (!is_sent)
			{
				return (RESULT_ERROR);
			}

			return (ErrorCode.NO_ERROR);
		}

		/// <summary>
		/// UdpChangeIp
		/// </summary>
		private int UdpChangeIp(IPAddress localIp, ushort device_id)
		{
			// The device is looked up again at send time, including on retries from the control
			// timer; a vanished record yields RESULT_UNKNOWN_DEVICE.
			var item = GetDeviceInformation(device_id);
			if (item == null)
			{
				return (RESULT_UNKNOWN_DEVICE);
			}

			//フォーマット作成
			SpeakerStatusConstant.DetectedDeviceTAG lan;
			// The packet is built from UpdateLanInfo, the settings to write, not from LanInfo,
			// which the rescan later overwrites with what the unit reports. The rescan also
			// matches the reported address against UpdateLanInfo.IpAddress.
			item.UpdateLanInfo.Get(out lan);

			byte[] buffer = new byte[WRITE_IP_COMMAND_BUFFER_SIZE];
			int length = DeviceScanCommandProcessor.CreateFormatWriteIp(localIp, ref lan, buffer, 0, WRITE_IP_COMMAND_BUFFER_SIZE);
			if (length == -1)
			{
				return (RESULT_ERROR);
			}

			//送信
			bool is_sent = SendRequestUdp(length, buffer);
			if (!is_sent)
			{
				return (RESULT_ERROR);
			}

			//タイムアウトタイマー開始
			StartControlTimer();
			// The control timer is armed only after a successful send. Each retry comes back
			// through here and restarts it, giving a fresh UdpCommTimeout for each attempt.
			return (ErrorCode.NO_ERROR);
		}

		/// <summary>
		/// UdpChangeIpScanning
		/// </summary>
		private int UdpChangeIpScanning(List<ushort> devices)
		{
			//入力確認
			if (devices == null)
			{
				return (RESULT_ERROR);
			}
			if (devices.Count <= 0)
			{
				return (RESULT_ERROR);
			}

			//ステータス変更
			for (ushort i = 0; i < devices.Count; i++)
			{
				// The loop index is a ushort. Each listed device is marked Scanning, and ids
				// without a record are skipped inside UpdateDeviceChangeIpStatus.
				ushort device_id = devices[i];
				UpdateDeviceChangeIpStatus(device_id, SpeakerStatusConstant.IPChangingStatusENUM.Scanning);
			}

			//リブートを待つためのタイマーを変更
			StartResetTimer();
			// The first scan packet is sent from OnResetTimerFiredIPChanging once
			// IpChangingResetInterval has passed, giving the units time to reboot.
			return (ErrorCode.NO_ERROR);
		}

		/// <summary>
		/// UdpControlReset
		/// </summary>
		private int UdpControlReset(IPAddress localIp, ushort device_id)
		{
			// A reboot is the control command with the Reset id, so it shares the packet builder,
			// the control timer and the control-ack path with ordinary commands.
			return (UdpControlCommand(localIp, device_id, DeviceScanConstant.ControlIdENUM.Reset));
		}

		/// <summary>
		/// UdpControlCommand
		/// </summary>
		private int UdpControlCommand(IPAddress localIp, ushort device_id, DeviceScanConstant.ControlIdENUM control_id)
		{
			var item = GetDeviceInformation(device_id);
			if (item == null)
			{
				return (RESULT_UNKNOWN_DEVICE);
			}

			byte[] buffer = new byte[CONTROL_COMMAND_BUFFER_SIZE];
			// The unit is named by the MAC address in its current LanInfo, while the datagram
			// itself goes to the configured remote address in SendRequestUdp.
			int length = DeviceScanCommandProcessor.CreateFormatControl(localIp, item.LanInfo.MacAddress, (byte)control_id, buffer, 0, CONTROL_COMMAND_BUFFER_SIZE);
			if (length == -1)
			{
				return (RESULT_ERROR);
			}

			//送信
			bool is_sent = SendRequestUdp(length, buffer);
			if (!is_sent)
			{
				return (RESULT_ERROR);
			}

			//タイムアウトタイマー開始
			StartControlTimer();
			return (ErrorCode.NO_ERROR);
		}

		/// <summary>
		/// SendRequestUdp
		/// </summary>
		private bool SendRequestUdp(int length, byte[] buffer)
		{
			//リモート決定
			IPEndPoint remoteEp;
			try
			{
				// Every request goes to the configured remote address (the limited broadcast
				// address by default) on the configured remote port. IPEndPoint throws for a port
				// outside 0 to 65535, and that is returned as a failed send.
				remoteEp = new IPEndPoint(IPAddress.Parse(GetRemoteAddress()), GetRemotePort());
			}
			catch (Exception)
			{
				return false;
			}

			//送信
			int res = _udpCommProcessor.Send(remoteEp, length, buffer);		//送信は非同期
			// NO_ERROR means only that the send was handed to the processor. A send that fails
			// later is reported through UdpSendCompleteCallback and ends the command there.
			if (res != ErrorCode.NO_ERROR)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// RetrySend
		/// </summary>
		private bool RetrySend()
		{
			// Retries exist only for ChangeIp and ControlCommand. Any other kind returns false,
			// which the timer handlers treat as a send failure.
			if (_current == null)
			{
				return (false);
			}

			switch (_current.ControlCommand)
			{
				case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp:
					return (RetrySend_ChangeIp());
				case (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand:
					return (RetrySend_ControlCommand());
			}

			return (false);
		}

		/// <summary>
		/// RetrySend_ChangeIp
		/// </summary>
		private bool RetrySend_ChangeIp()
		{
			if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp)
			{
				return (false);
			}

			// The device's IP-change status records which step was last sent, so a retry repeats
			// that step: the write while WaitWriteAck, the reboot while WaitResetAck. 0xFFFF means
			// the device record is gone.
			ushort status = GetDeviceChangeIpStatus(_current.DeviceID);
			if (status == 0xFFFF)
			{
				return (false);
			}

			int result;
			switch (status)
			{
				//書き込み中
				case (ushort)SpeakerStatusConstant.IPChangingStatusENUM.WaitWriteAck:
					//再化書き込み
					result = UdpChangeIp(_current.LocalIP, _current.DeviceID);
					break;
				//リブート中
				case (ushort)SpeakerStatusConstant.IPChangingStatusENUM.WaitResetAck:
					//再度リブート
					result = UdpControlReset(_current.LocalIP, _current.DeviceID);
					break;

				// Any other status is not retried; the false return ends the command with
				// RESULT_UDP_SEND_ERROR.
				default:
					return (false);
			}

			if (result != ErrorCode.NO_ERROR)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// RetrySend_ControlCommand
		/// </summary>
		private bool RetrySend_ControlCommand()
		{
			// A control command has a single step, so a retry resends it with the control id saved
			// in the command.
			if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand)
			{
				return (false);
			}

			//再送信
			int result = UdpControlCommand(_current.LocalIP, _current.DeviceID, _current.ControlId);
			if (result != ErrorCode.NO_ERROR)
			{
				return false;
			}

			return true;
		}

		#region UDPCommProcessor関連
		/// <summary>
		/// UdpSendCompleteCallback
		/// </summary>
		private void UdpSendCompleteCallback(int result)
		{
			if (IsAlreadyDisposed) { return; }

			lock(_lock){
				//正常
				if (result == ErrorCode.NO_ERROR)
				{
					// A successful send needs no action; progress comes from replies and timers.
					return;
				}

				if (_current == null)
				{
					return;
				}

				// A failed send ends whichever command is running. RESULT_UDP_SEND_ERROR is
				// reported through the callback for that kind; for a scan this is a real notice,
				// since only RESULT_ERROR is silent.
				switch (_current.ControlCommand)
				{
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit:
						TerminateScanUnit(RESULT_UDP_SEND_ERROR);
						break;
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp:
						TerminateChangeIP(RESULT_UDP_SEND_ERROR);
						break;
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning:
						TerminateChangeIpScanning(RESULT_UDP_SEND_ERROR);
						break;
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand:
						TerminateControl(RESULT_UDP_SEND_ERROR);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// UdpReceiveCallback
		/// </summary>
		private void UdpReceiveCallback(IPEndPoint remoteEp, int length, byte[] receive_data)
		{
			if (IsAlreadyDisposed) { return; }

			DeviceScanConstant.DeviceScanHeaderTAG header;
			int result;

			lock(_lock){
				// Packets arriving while no command runs are dropped, since replies are matched
				// only against _current.
				if (_current == null)
				{
					return;
				}

				//パケットヘッダーを取得
				header._identifyCode = 0;
				// All header fields are set first because a struct passed by ref must be
				// definitely assigned. ParseHeader then fills it, and any result other than
				// NO_ERROR drops the packet.
				header._protocolVersion = 0;
				header._commandId = 0;
				result = DeviceScanCommandProcessor.ParseHeader(length, receive_data, ref header);
				if (result != ErrorCode.NO_ERROR)
				{
					//想定外電文
					return;
				}

				// The command id picks the handler. Each handler parses the rest of the packet and
				// checks that it fits the running command; the write-ack and control-ack handlers
				// take no lock of their own and rely on the one held here.
				switch (header._commandId)
				{
					case COMMAND_SEARCH_UNIT_REPORT:
						//検出通知
						OnReceiveReport(remoteEp, length, receive_data);
						break;
					case COMMAND_WRITE_IP_ACK:
						OnReceiveWriteAck(remoteEp, length, receive_data);
						break;
					case COMMAND_CONTROL_ACK:
						//コントロールのAck
						OnReceiveControlAck(remoteEp, length, receive_data);
						break;
					default:
						//何もしない
						break;
				}
			}
		}

		/// <summary>
		/// UdpErrorCallback
		/// </summary>
		private void UdpErrorCallback(int err_code)
		{
			if (IsAlreadyDisposed) { return; }

			lock (_lock)
			{
				if (_current == null)
				{
					return;
				}

				// The error code is not examined: any error from the UDP processor ends the
				// running command the same way a failed send does.
				switch (_current.ControlCommand)
				{
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit:
						TerminateScanUnit(RESULT_UDP_SEND_ERROR);
						break;
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp:
						TerminateChangeIP(RESULT_UDP_SEND_ERROR);
						break;
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning:
						TerminateChangeIpScanning(RESULT_UDP_SEND_ERROR);
						break;
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand:
						TerminateControl(RESULT_UDP_SEND_ERROR);
						break;
					default:
						break;
				}
			}
		}

		#endregion

		/// <summary>
		/// アンマネージドリソースの解放
		/// </summary>
		/// <param name="disposing"></param>
		private void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					// The timers and the UDP processor are released only on the Dispose(true)
					// path; during finalization these managed objects are left alone.
					_scanTimer.Dispose();
					_controlTimer.Dispose();
					_resetTimer.Dispose();

					if (_udpCommProcessor != null)
					{
						_udpCommProcessor.Dispose();
					}
				}

				_isDisposed = true;
			}
		}
		#endregion

        #region 受信電文関数
		/// <summary>
		/// OnReceiveReport
		/// </summary>
		private void OnReceiveReport(IPEndPoint remoteEp, int length, byte[] receive_data)
		{
			SpeakerStatusConstant.DetectedDeviceTAG report_info;

			lock(_lock){
				if (remoteEp == null || length <= 0 || receive_data == null)
				{
					return;
				}

				//検出通知をパース
				report_info._writeMode = 0;
				// Every field, the strings included, is given a value so the struct is definitely
				// assigned before being passed by ref to ParseReport.
				report_info._dhcpMode = 0;
				report_info._mac = 0;
				report_info._ip = 0;
				report_info._subnetMask = 0;
				report_info._gateway = 0;
				report_info._dnsEnable = 0;
				report_info._primaryDns = 0;
				report_info._secondaryDns = 0;
				report_info._webPort = 0;
				report_info._modelName = "";
				report_info._name = "";
				report_info._systemName = "";
				int result = DeviceScanCommandProcessor.ParseReport(length, receive_data, ref report_info);
				if (result != ErrorCode.NO_ERROR)
				{
					//想定外電文
					return;
				}

				if (_current == null)
				{
					return;
				}

				// Reports matter only during a search or a rescan; while a ChangeIp or a control
				// command runs, they are ignored.
				switch(_current.ControlCommand)
				{
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit:
						//スピーカーユニット検索
						OnReceiveReportScan(remoteEp, ref report_info);
						break;

					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning:
						//IP変更後の再検出
						OnReceiveReportIpChanging(remoteEp, ref report_info);
						break;
				}
			}
		}

		/// <summary>
		/// OnReceiveReportScan
		/// </summary>
		private void OnReceiveReportScan(IPEndPoint remoteEp, ref SpeakerStatusConstant.DetectedDeviceTAG report_info)
		{
			lock(_lock){
				if (remoteEp == null)
				{
					return;
				}

				//コマンド判定
				if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit)
				{
					// Every parsed report is forwarded with the running scan's sequence id. There
					// is no filtering here, so a unit that answers several scan rounds is reported
					// once per answer.
					return;
				}

				//コールバックを通知
				DetectSpeakerUnitCallback.BeginInvoke(_current.SequenceID, report_info, null, null);
			}
		}

		/// <summary>
		/// OnReceiveReportIpChanging
		/// </summary>
		private void OnReceiveReportIpChanging(IPEndPoint remoteEp, ref SpeakerStatusConstant.DetectedDeviceTAG report_info)
		{
			lock(_lock){
				// Any exception in the matching below, such as a Param that is not a List<ushort>,
				// ends the rescan with RESULT_NG.
				try
				{
                    MELDARIA.ALControlLib.SpeakerUnitProcessorSection.SpeakerUnitInformation item;

					if (remoteEp == null)
					{
						return;
					}

					//コマンド判定
					if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning)
					{
						return;
					}

					//IPアドレスと端末を取得
					item = GetMacDeviceInformation(report_info._mac);
					// The reporting unit is found by MAC address, because its IP address is
					// expected to have changed.
					if (item == null)
					{
						//存在しない端末
						return;
					}
					// Only devices marked Scanning by ChangeIpScanning are matched. A unit that
					// was already matched is Idle, so its later reports are ignored.
					if (item.JobStatus.IpChangeStatus != SpeakerStatusConstant.IPChangingStatusENUM.Scanning)
					{
						return;
					}
					// The unit must report the address that was written to it; a unit that came
					// back with another address keeps the rescan waiting.
					if (item.UpdateLanInfo.IpAddress != report_info._ip)
					{
						//変更後のIPアドレスではない
						return;
					}

					var devices = _current.Param as List<ushort>;
					//対象の端末はこれでいいか
					for (ushort i = 0; i < devices.Count; i++)
					{
						// The first list entry equal to the device id is removed and the loop
						// stops at once, so removing inside the loop skips nothing.
						if (item.SpeakerDeviceId == devices[i])
						{
							devices.RemoveAt(i);

							//機器情報更新
							item.LanInfo.Set(ref report_info);
							// LanInfo now holds what the unit reported. The device leaves the
							// Scanning state, and its unit status is set to Udp_Detect through the
							// speaker unit processor.
							UpdateDeviceChangeIpStatus(item.SpeakerDeviceId, SpeakerStatusConstant.IPChangingStatusENUM.Idle);
							MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.UpdateDeviceStatus(item.SpeakerDeviceId, SpeakerStatusConstant.SpeakerUnitStatusENUM.Udp_Detect);
							break;
						}
					}

					// Example: with devices [3, 7], a matching report from 3 leaves [7] and the
					// rescan continues. A report from 7 then empties the list, and the rescan ends
					// with NO_ERROR.
					if (devices.Count <= 0)
					{
						//全機器検出
						StopScanTimer();
						TerminateChangeIpScanning(ErrorCode.NO_ERROR);
					}
				}
				catch (Exception)
				{
					StopScanTimer();
					TerminateChangeIpScanning(RESULT_NG);
					return;
				}
			}
		}

		/// <summary>
		/// OnReceiveWriteAck
		/// </summary>
		private void OnReceiveWriteAck(IPEndPoint remoteEp, int length, byte[] receive_data)
		{
			// Called from UdpReceiveCallback, which already holds _lock.
			if (remoteEp == null || length <= 0 || receive_data == null)
			{
				return;
			}

			//書き込みAckをパース
			DeviceScanConstant.DeviceScanWriteAckTAG res;
			res._status = 0;
			int result = DeviceScanCommandProcessor.ParseWriteIpAck(length, receive_data, ref res);
			if (result != ErrorCode.NO_ERROR)
			{
				//想定外電文
				return;
			}

			if (_current == null)
			{
				return;
			}

			// Write acks matter only to a running ChangeIp; every other command ignores them.
			switch(_current.ControlCommand)
			{
				case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp:
					OnReceiveWriteAckIPChanging(remoteEp, ref res);
					break;
			}
		}

		/// <summary>
		/// OnReceiveWriteAckIPChanging
		/// </summary>
		private void OnReceiveWriteAckIPChanging(IPEndPoint remoteEp, ref DeviceScanConstant.DeviceScanWriteAckTAG info)
		{
			if (remoteEp == null)
			{
				return;
			}

			//コマンド判定
			if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp)
			{
				return;
			}

			//IPアドレスを取得
			var item = GetDeviceInformation(_current.DeviceID);
			if (item == null)
			{
				//存在しない端末
				TerminateChangeIP(RESULT_UNKNOWN_DEVICE);
				return;
			}
			// A duplicate or late write ack that arrives after the reboot step has begun (status
			// WaitResetAck) fails this check and is ignored.
			if (item.JobStatus.IpChangeStatus != SpeakerStatusConstant.IPChangingStatusENUM.WaitWriteAck)
			{
				//書き込み待ちではない
				return;
			}

			//送信中のタイマーを停止
			StopControlTimer();

			//判定
			if (info._status != 0)
			{
				//書き込みNG
				TerminateChangeIP(RESULT_NG);
				return;
			}

			//コントロールコマンド送信
			int res = UdpControlReset(_current.LocalIP, _current.DeviceID);
			// The reboot is sent right after a good write ack. UdpControlReset already arms the
			// control timer; the retry count is then reloaded so the reboot step gets its own full
			// set of retries, the timer is started once more, and the status moves to
			// WaitResetAck.
			if (res != ErrorCode.NO_ERROR)
			{
				TerminateChangeIP(RESULT_UDP_SEND_ERROR);
				return;
			}

			//リトライ回数取得
			_retryCounter = GetCommandRetryMax();

			//タイムアウトタイマー開始
			StartControlTimer();

			//ステータスを変更
			UpdateDeviceChangeIpStatus(_current.DeviceID, SpeakerStatusConstant.IPChangingStatusENUM.WaitResetAck);
		}

		/// <summary>
		/// OnReceiveControlAck
		/// </summary>
		private void OnReceiveControlAck(IPEndPoint remoteEp, int length, byte[] receive_data)
		{
			if (remoteEp == null || length <= 0 || receive_data == null)
			{
				return;
			}

			//書き込みAckをパース
			DeviceScanConstant.DeviceScanControlAckTAG res;
			res._controlCommand = 0;
			res._status = 0;
			int result = DeviceScanCommandProcessor.ParseControlAck(length, receive_data, ref res);
			if (result != ErrorCode.NO_ERROR)
			{
				//想定外電文
				return;
			}

			if (_current == null)
			{
				return;
			}

			// The same ack type ends either the reboot step of a ChangeIp or a plain control
			// command.
			switch(_current.ControlCommand)
			{
				case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp:
					OnReceiveControlAckIPChanging(remoteEp, ref res);
					break;
				case (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand:
					OnReceiveControlAckControl(remoteEp, ref res);
					break;
			}
		}

		/// <summary>
		/// OnReceiveControlAckIPChanging
		/// </summary>
		private void OnReceiveControlAckIPChanging(IPEndPoint remoteEp, ref DeviceScanConstant.DeviceScanControlAckTAG info)
		{
			if (remoteEp == null)
			{
				return;
			}

			//コマンド判定
			if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp)
			{
				return;
			}

			//IPアドレスを取得
			var item = GetDeviceInformation(_current.DeviceID);
			if (item == null)
			{
				//存在しない端末
				TerminateChangeIP(RESULT_UNKNOWN_DEVICE);
				return;
			}
			if (item.JobStatus.IpChangeStatus != SpeakerStatusConstant.IPChangingStatusENUM.WaitResetAck)
			{
				//リブート待ちではない
				return;
			}
			// Only an ack for the reboot control, CONTROL_ACK_REBOOT, ends the reboot step. Other
			// control acks are ignored and the timeout keeps running.
			if (info._controlCommand != CONTROL_ACK_REBOOT)
			{
				//想定外のパケット
				return;
			}

			//送信中のタイマーを停止
			StopControlTimer();

			//判定
			if (info._status != 0)
			{
				//リブートNG
				TerminateChangeIP(RESULT_NG);
				return;
			}

			//ステータスを変更
			UpdateDeviceChangeIpStatus(_current.DeviceID, SpeakerStatusConstant.IPChangingStatusENUM.WaitScanning);

			//完了
			TerminateChangeIP(ErrorCode.NO_ERROR);
		}

		/// <summary>
		/// OnReceiveControlAckControl
		/// </summary>
		private void OnReceiveControlAckControl(IPEndPoint remoteEp, ref DeviceScanConstant.DeviceScanControlAckTAG info)
		{
			if (remoteEp == null)
			{
				return;
			}

			//コマンド判定
			if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand)
			{
				return;
			}

			//IPアドレスを取得
			var item = GetDeviceInformation(_current.DeviceID);
			// Once the device is known, any control ack that parses ends the command with
			// NO_ERROR; the ack's status and control id are not examined here.
			if (item == null)
			{
				//存在しない端末
				TerminateControl(RESULT_UNKNOWN_DEVICE);
				return;
			}

			//送信中のタイマーを停止
			StopControlTimer();

			//完了
			TerminateControl(ErrorCode.NO_ERROR);
		}
		#endregion

        #region 内部関数
		/// <summary>
		/// GetLocalPort
		/// </summary>
		private int GetLocalPort()
		{
			// Each setting is read from the MainControlProcessor parameters at the moment it is
			// needed, so a changed setting applies from the next packet, timer start or retry
			// count onward.
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.UdpCommLocalPort);
		}

		/// <summary>
		/// GetRemotePort
		/// </summary>
		private int GetRemotePort()
		{
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.UdpCommRemotePort);
		}

		/// <summary>
		/// GetRemoteAddress
		/// </summary>
		private string GetRemoteAddress()
		{
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.UdpCommRemoteAddress);
		}

		/// <summary>
		/// GetSearchUnitScanCount
		/// </summary>
		private int GetSearchUnitScanCount()
		{
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.NetworkScanCnt);
		}

		/// <summary>
		/// GetSearchUnitScanInterval
		/// </summary>
		private int GetSearchUnitScanInterval()
		{
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.NetworkScanInterval);
		}

		/// <summary>
		/// GetCommandTimeout
		/// </summary>
		private int GetCommandTimeout()
		{
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.UdpCommTimeout);
		}

		/// <summary>
		/// GetCommandRetryMax
		/// </summary>
		private int GetCommandRetryMax()
		{
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.UdpCommRetryMax);
		}

		/// <summary>
		/// GetIpChangingRebootInterval
		/// </summary>
		private int GetIpChangingRebootInterval()
		{
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.IpChangingResetInterval);
		}

		/// <summary>
		/// GetIpChangingScanCount
		/// </summary>
		private int GetIpChangingScanCount()
		{
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.IpChangingScanCnt);
		}

		/// <summary>
		/// GetIpChangingScanInterval
		/// </summary>
		private int GetIpChangingScanInterval()
		{
			return (MainControlProcessor.GetInstance().AppParameterInterface.Parameter.NetworkConfig.IpChangingScanInterval);
		}

		/// <summary>
		/// GetDeviceInformation
		/// </summary>
		private SpeakerUnitInformation GetDeviceInformation(ushort device_id)
		{
			// Callers treat a null result as an unknown device and either fail the step or skip
			// that id.
			return (MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindDevice(device_id));
		}

		/// <summary>
		/// GetMacDeviceInformation
		/// </summary>
		private SpeakerUnitInformation GetMacDeviceInformation(ulong mac_addr)
		{
			return (MainControlProcessor.GetInstance().SpeakerUnitProcessorInterface.FindMacDevice(mac_addr));
		}

		/// <summary>
		/// GetDeviceChangeIpStatus
		/// </summary>
		private ushort GetDeviceChangeIpStatus(ushort device_id)
		{
			var item = GetDeviceInformation(device_id);
			if (item == null)
			{
				// 0xFFFF marks a missing record; RetrySend_ChangeIp checks for it before switching
				// on the status.
				return (0xFFFF);
			}

			return ((ushort)item.JobStatus.IpChangeStatus);
		}

		/// <summary>
		/// UpdateDeviceChangeIpStatus
		/// </summary>
		private bool UpdateDeviceChangeIpStatus(ushort device_id, SpeakerStatusConstant.IPChangingStatusENUM status)
		{
			var item = GetDeviceInformation(device_id);
			if (item == null)
			{
				return false;
			}

			// Writes to the device record obtained from the speaker unit processor; the method
			// returns false and changes nothing when the id is unknown.
			item.JobStatus.IpChangeStatus = status;
			return true;
		}

		/// <summary>
		/// StartScanTimer
		/// </summary>
		private bool StartScanTimer(int interval)
		{
			try
			{
				// Stopping first means a restart always begins a full interval again.
				StopScanTimer();

				// Setting Interval to zero or less throws ArgumentException, which becomes a false
				// return.
				_scanTimer.Interval = interval;
				_scanTimer.Start();
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// StopScanTimer
		/// </summary>
		private bool StopScanTimer()
		{
			// Stop does not recall an Elapsed event already dispatched, which is why every timer
			// handler rechecks _current before acting.
			if (_scanTimer.Enabled)
			{
				_scanTimer.Stop();
			}

			return true;
		}

		/// <summary>
		/// OnScanTimerFired
		/// </summary>
		private void OnScanTimerFired()
		{
			if (IsAlreadyDisposed) { return; }

			int res;

			lock(_lock){
				if (_current == null)
				{
					//実行停止
					StopScanTimer();
					return;
				}

				// The scan timer drives both the search and the rescan. If the running command is
				// anything else, the tick is stale and the timer is stopped.
				switch (_current.ControlCommand)
				{
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit:
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning:
						break;
					default:
						//実行停止
						StopScanTimer();
						return;
				}

				//カウンター判定
				_scanCounter--;
				// The counter includes the round sent before the timer started. Reaching 0 ends
				// the command: a search ends with NO_ERROR, and a rescan ends with
				// RESULT_SCAN_COMPLETE because some listed devices were never seen.
				if (_scanCounter <= 0)
				{
					//タイマー停止
					StopScanTimer();

					//回数超過で終了
					if (_current.ControlCommand == (int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit)
					{
						TerminateScanUnit(ErrorCode.NO_ERROR);
					}
					else
					{
						TerminateChangeIpScanning(RESULT_SCAN_COMPLETE);
					}

					return;
				}

				//送信
				res = UdpScanUnit(_current.LocalIP);
				// Both modes resend the same scan packet; a failed send ends the command with
				// RESULT_UDP_SEND_ERROR.
				if (res != ErrorCode.NO_ERROR)
				{
					//タイマー停止
					StopScanTimer();

					//送信NG
					if (_current.ControlCommand == (int)DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit)
					{
						TerminateScanUnit(RESULT_UDP_SEND_ERROR);
					}
					else
					{
						TerminateChangeIpScanning(RESULT_UDP_SEND_ERROR);
					}
				}
			}
		}

		/// <summary>
		/// StartControlTimer
		/// </summary>
		private bool StartControlTimer()
		{
			try
			{
				StopControlTimer();

				// The timeout is re-read from UdpCommTimeout every time the timer is started.
				_controlTimer.Interval = GetCommandTimeout();
				_controlTimer.Start();
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// StopControlTimer
		/// </summary>
		private bool StopControlTimer()
		{
			if (_controlTimer.Enabled)
			{
				_controlTimer.Stop();
			}

			return true;
		}

		/// <summary>
		/// OnControlTimerFired
		/// </summary>
		private void OnControlTimerFired()
		{
			if (IsAlreadyDisposed) { return; }

			lock(_lock){
				if (_current == null)
				{
					return;
				}

				// Only ChangeIp and ControlCommand arm the control timer; a tick seen by any other
				// command is ignored.
				switch (_current.ControlCommand)
				{
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp:
						OnControlTimerFiredIPChanging();
						break;
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand:
						OnControlTimerFiredControling();
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// OnControlTimerFiredIPChanging
		/// </summary>
		private void OnControlTimerFiredIPChanging()
		{
			if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp)
			{
				//実行停止
				StopControlTimer();
				return;
			}

			//回数判定
			_retryCounter--;
			// Example: with UdpCommRetryMax 2, the first and second timeouts resend (counter 1,
			// then 0). The third makes it -1 and ends the ChangeIp with RESULT_TIMEOUT, so three
			// packets are sent for the step.
			if (_retryCounter < 0)
			{
				//タイマー停止
				StopControlTimer();

				//タイムアウトで終了
				TerminateChangeIP(RESULT_TIMEOUT);
				return;
			}

			//送信
			bool res = RetrySend();
			// The control timer is one-shot and has already stopped, so a failed resend leaves
			// nothing pending and the command is ended.
			if (!res)
			{
				//通信失敗
				TerminateChangeIP(RESULT_UDP_SEND_ERROR);
			}
		}

		/// <summary>
		/// OnControlTimerFiredControling
		/// </summary>
		private void OnControlTimerFiredControling()
		{
			if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand)
			{
				//実行停止
				StopControlTimer();
				return;
			}

			//回数判定
			_retryCounter--;
			// Same counting as the IP-change case: UdpCommRetryMax resends after the first send,
			// then RESULT_TIMEOUT.
			if (_retryCounter < 0)
			{
				//タイマー停止
				StopControlTimer();

				//タイムアウトで終了
				TerminateControl(RESULT_TIMEOUT);
				return;
			}

			//送信
			bool res = RetrySend();
			if (!res)
			{
				//通信失敗
				TerminateControl(RESULT_UDP_SEND_ERROR);
			}
		}

		/// <summary>
		/// StartResetTimer
		/// </summary>
		private bool StartResetTimer()
		{
			try
			{
				StopResetTimer();

				// IpChangingResetInterval is the time the units get to reboot before the first
				// rescan packet.
				_resetTimer.Interval = GetIpChangingRebootInterval();
				_resetTimer.Start();
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// StopResetTimer
		/// </summary>
		private bool StopResetTimer()
		{
			if (_resetTimer.Enabled)
			{
				_resetTimer.Stop();
			}

			return true;
		}

		/// <summary>
		/// OnResetTimerFired
		/// </summary>
		private void OnResetTimerFired()
		{
			if (IsAlreadyDisposed) { return; }

			lock (_lock)
			{
				if (_current == null)
				{
					return;
				}

				switch (_current.ControlCommand)
				{
					// Only a rescan uses the reset timer.
					case (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning:
						OnResetTimerFiredIPChanging();
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// OnResetTimerFiredIPChanging
		/// </summary>
		private void OnResetTimerFiredIPChanging()
		{
			//タイマー停止
			StopResetTimer();

			// The reset timer was stopped just above, so this wait runs once even though the timer
			// would repeat.
			if (_current == null || _current.ControlCommand != (int)DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning)
			{
				//実行停止
				TerminateChangeIpScanning(RESULT_NG);
				return;
			}

			//送信
			int res = UdpScanUnit(_current.LocalIP);
			// The first rescan packet goes out here and the scan timer takes over. Example: with
			// IpChangingScanCnt 4, the timer resends three times, and the fourth tick ends the
			// rescan with RESULT_SCAN_COMPLETE unless every device has reappeared.
			if (res != ErrorCode.NO_ERROR)
			{
				TerminateChangeIpScanning(RESULT_UDP_SEND_ERROR);
				return;
			}

			//リトライカウンター作成
			_scanCounter = (UInt16)(GetIpChangingScanCount());

			//リトライを待つスキャンタイマーにする
			StartScanTimer(GetIpChangingScanInterval());
		}

		/// <summary>
		/// RequestNextCommand
		/// </summary>
		private void RequestNextCommand()
		{
			if (IsAlreadyDisposed) { return; }

			lock(_lock){
				if (_queue == null)
				{
					//終了
					return;
				}

				int ret = ErrorCode.NO_ERROR;
				// Tries queued commands until one starts or the queue is empty. Example: with
				// queue [A, B], if A fails to start, FailCurrentCommand reports A and B is tried
				// next; if B starts, the loop stops.
				do
				{
					// An empty queue returns NO_ERROR and ends the loop. If the last queued
					// command failed, the loop also ends, leaving _current null and the engine
					// idle.
					ret = DoRequestNextCommand();
					if (ret != ErrorCode.NO_ERROR)
					{
						FailCurrentCommand(ret);
					}
				} while (ret != ErrorCode.NO_ERROR && !_queue.IsEmpty);
			}
		}

		/// <summary>
		/// FailCurrentCommand
		/// </summary>
		private void FailCurrentCommand(int result)
		{
			// Clears _current and releases the timers and the UDP client before reporting, so a
			// failed start leaves no state behind. The failure goes to the callback for the
			// command's kind.
			var command = _current;
			_current = null;

			StopControlTimer();
			StopResetTimer();
			StopScanTimer();
			TerminateUdpClient();

			if (command == null)
			{
				return;
			}

			switch ((DeviceScanProcessor.DeviceScanStatusENUM)command.ControlCommand)
			{
				case DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit:
					ScanCompleteCallback.BeginInvoke((UInt16)result, command.SequenceID, null, null);
					break;
				case DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp:
				// A rescan is reported through the IP-change callback like a ChangeIp, with the
				// device id stored in its command.
				case DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning:
					IpChangeCompleteCallback.BeginInvoke((UInt16)result, command.SequenceID, command.DeviceID, null, null);
					break;
				case DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand:
					ControlCompleteCallback.BeginInvoke((UInt16)result, command.SequenceID, command.DeviceID, null, null);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// DoRequestNextCommand
		/// </summary>
		private int DoRequestNextCommand()
		{
			if (_queue.IsEmpty)
			{
				//終了
				return (ErrorCode.NO_ERROR);
			}
			// The popped command becomes _current before PrepareUdpClient, which reads its local
			// address. On any failure the caller clears it through FailCurrentCommand.
			_current = _queue.Pop();

			int result;

			//送信の準備
			result = PrepareUdpClient();
			if (result != ErrorCode.NO_ERROR)
			{
				//次に処理
				return (RESULT_ERROR);
			}

			//コマンド判定
			switch ((DeviceScanProcessor.DeviceScanStatusENUM)_current.ControlCommand)
			{
				// Each kind repeats the start-up of its public method, loading its counter before
				// the send, so the timer started on success counts from a fresh value.
				case DeviceScanProcessor.DeviceScanStatusENUM.SearchUnit:
					//リトライカウンター作成
					_scanCounter = (UInt16)(GetSearchUnitScanCount());

					//送信
					result = UdpScanUnit(_current.LocalIP);
					if (result == ErrorCode.NO_ERROR)
					{
						//送信成功でスキャンタイマー
						StartScanTimer(GetSearchUnitScanInterval());
					}
					break;

				case DeviceScanProcessor.DeviceScanStatusENUM.ChangeIp:
					//リトライ回数取得
					_retryCounter = GetCommandRetryMax();
					result = UdpChangeIp(_current.LocalIP, _current.DeviceID);
					if (result == ErrorCode.NO_ERROR)
					{
						// As in ChangeIP, the status is set to WaitWriteAck only after a
						// successful write send.
						UpdateDeviceChangeIpStatus(_current.DeviceID, SpeakerStatusConstant.IPChangingStatusENUM.WaitWriteAck);
					}
					break;

				case DeviceScanProcessor.DeviceScanStatusENUM.ChangeIpScanning:
					result = UdpChangeIpScanning(_current.Param as List<ushort>);
					break;

				// A control command changes no device status; UdpControlCommand arms the control
				// timer once the packet is out.
				case DeviceScanProcessor.DeviceScanStatusENUM.ControlCommand:
					//リトライ回数取得
					_retryCounter = GetCommandRetryMax();
					result = UdpControlCommand(_current.LocalIP, _current.DeviceID, _current.ControlId);
					break;

				default:
					// An unknown kind fails with RESULT_SYSTEM_ERROR, and the next queued command
					// is tried.
					result = RESULT_SYSTEM_ERROR;
					break;
			}

			return result;
		}
		#endregion

        #region 定数
		/// <summary>
		/// 処理失敗
		/// </summary>
		private const int RESULT_ERROR = 1;

		/// <summary>
		/// 機器側の応答NG
		/// </summary>
		private const int RESULT_NG = 2;

		/// <summary>
		/// UDP送信エラー
		/// </summary>
		private const int RESULT_UDP_SEND_ERROR = 0x8001;

		/// <summary>
		/// 端末が見つからない
		/// </summary>
		private const int RESULT_UNKNOWN_DEVICE = 0x8002;

		/// <summary>
		/// リトライ回数超過
		/// </summary>
		private const int RESULT_TIMEOUT = 0x8003;

		/// <summary>
		/// スキャン回数超過
		/// </summary>
		private const int RESULT_SCAN_COMPLETE = 0x8004;

		/// <summary>
		/// Dispose済み
		/// </summary>
		private const int RESULT_ALREADY_DISPOSED = 0xFFFE;

		/// <summary>
		/// システムエラー
		/// </summary>
		private const int RESULT_SYSTEM_ERROR = 0xFFFF;

		/// <summary>
		/// スキャン電文のバッファサイズ
		/// </summary>
		private const int SCAN_COMMAND_BUFFER_SIZE = 9;

		/// <summary>
		/// IP書き込み電文のバッファサイズ
		/// </summary>
		private const int WRITE_IP_COMMAND_BUFFER_SIZE = 102;

		/// <summary>
		/// コントロール電文のバッファサイズ
		/// </summary>
		private const int CONTROL_COMMAND_BUFFER_SIZE = 16;

		/// <summary>
		/// 検出通知のコマンドID
		/// </summary>
		private const int COMMAND_SEARCH_UNIT_REPORT = 0x91;

		/// <summary>
		/// IP書き込みAckのコマンドID
		/// </summary>
		private const int COMMAND_WRITE_IP_ACK = 0xA1;

		/// <summary>
		/// コントロールAckのコマンドID
		/// </summary>
		private const int COMMAND_CONTROL_ACK = 0xB1;

		/// <summary>
		/// リブートのコントロールAck
		/// </summary>
		private const int CONTROL_ACK_REBOOT = 0;
		#endregion

        #region メンバ変数
		/// <summary>
		/// Dispose済みかどうか
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// ロック用オブジェクト
		/// </summary>
		private object _lock;

		/// <summary>
		/// UDP通信のController
		/// </summary>
		private UdpCommProcessor _udpCommProcessor;

		/// <summary>
		/// スキャン送信用タイマー
		/// </summary>
		private readonly System.Timers.Timer _scanTimer;

		/// <summary>
		/// Control系のタイムアウトタイマー
		/// </summary>
		private readonly System.Timers.Timer _controlTimer;

		/// <summary>
		/// スピーカーユニットの再起動ためのタイムアウトタイマー
		/// </summary>
		private readonly System.Timers.Timer _resetTimer;

		/// <summary>
		/// スキャンのスキャンカウンター
		/// </summary>
		private UInt16 _scanCounter;

		/// <summary>
		/// ControlのRetryカウンター
		/// </summary>
		private Int32 _retryCounter;

		/// <summary>
		/// 送信要求のキュー
		/// </summary>
		private UdpCommQueue _queue;

		/// <summary>
		/// 実行中の送信要求
		/// </summary>
		private UdpControlCommand _current;

		/// <summary>
		/// ScanCompleteCallback
		/// </summary>
		private SpeakerControlScanCompleteCallback ScanCompleteCallback;

		/// <summary>
		/// IpChangeCompleteCallback
		/// </summary>
		private SpeakerControlIpChangingCompleteCallback IpChangeCompleteCallback;

		/// <summary>
		/// ControlCompleteCallback
		/// </summary>
		private SpeakerControlUdpCommandCompleteCallback ControlCompleteCallback;

		/// <summary>
		/// DetectSpeakerUnitCallback
		/// </summary>
		private SpeakerControlDetectSpeakerUnitCallback DetectSpeakerUnitCallback;
		#endregion
    }
    #endregion
}

/*
 * Keeps the application's operation log. LogProcessor lazily creates one LogManager and one
 * LogIOProcessor and wraps them in a LogProcessorEngine exposed as ILogProcessor. The engine
 * guards the log store with one lock and drops new entries whose operation the project's log
 * filter does not collect. After adding or importing, it posts a refresh of the current search
 * result to the dispatcher. StartSearch and StopSearch bracket the time a log view is open, and
 * Import waits for that period to end. LogFilteringProcessor maps operation codes to filter flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using MELDARIA.WpfLib.Common;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.LogProcessorSection
{
	#region LogProcessorEngine
	/// <summary>
	/// ILogProcessorの具象クラスです。
	/// </summary>
	public sealed class LogProcessorEngine : ILogProcessor
	{
		#region Field

		/// <summary>
		/// ログ入出力処理
		/// </summary>
		private LogIOProcessor _ioProcessor;

		/// <summary>
		/// ログ管理
		/// </summary>
		private LogManager _logs;

		/// <summary>
		/// 検索結果の格納先
		/// </summary>
		private LogEntityManager _entity;

		/// <summary>
		/// スレッドロック用のオブジェクトインスタンス
		/// </summary>
		private object _lock;

		/// <summary>
		/// ログ画面を開いているか否か
		/// </summary>
		private bool _logOpen;

		/// <summary>
		/// 検索キー
		/// </summary>
		private ushort _findKey;

		/// <summary>
		/// 検索値
		/// </summary>
		private ulong _findVal;
		#endregion

		#region Properties

		/// <summary>
		/// ログ管理を取得します。
		/// </summary>
		public LogManager Logs
		{
			get { return _logs; }
		}
		#endregion

		#region Constructor

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="manager">ログ管理</param>
		/// <param name="logio">ログ入出力処理</param>
		public LogProcessorEngine(LogManager manager, LogIOProcessor logio)
		{
			// Null arguments are ignored, which leaves the matching field unset.
			if (logio != null)
			{
				_ioProcessor = logio;
			}
			if (manager != null)
			{
				_logs = manager;
			}
			_lock = new object();
			_entity = null;
			_findKey = 0;
			_findVal = 0;
			_logOpen = false;
		}
		#endregion

		#region public methods

		/// <summary>
		/// ログファイルを取り込みます。
		/// </summary>
		/// <param name="logFileName">ファイル名</param>
		/// <returns>成功で真</returns>
		public bool Import(string logFileName)
		{
			if (logFileName == null)
			{
				return false;
			}

			//ログ画面が閉じられるまで待つ(100ms×30回まで)
			int retry = 0;
			// Trace: retry counts 1, 2, … and the check at 30 returns false, so the call gives up
			// after 29 sleeps, about 2.9 seconds, unless StopSearch clears _logOpen first.
			while (_logOpen)
			{
				retry++;
				if (retry >= 30)
				{
					return false;
				}
				Thread.Sleep(100);
			}

			bool result;
			lock (_lock)
			{
				// The import runs under the same lock as AddLog and the delete methods, so no
				// entry is added or removed while it runs.
				result = _ioProcessor.Import(logFileName, _logs);
				// Posted asynchronously so the import does not wait on the UI thread while the
				// lock is held.
				WpfUtility.BeginInvoke(new Action(UpdateSearchResult), DispatcherPriority.Normal, (Dispatcher)null);
			}
			return result;
		}

		/// <summary>
		/// ログファイルへ書き出します。
		/// </summary>
		/// <param name="logFileName">ファイル名</param>
		/// <returns>成功で真</returns>
		public bool Export(string logFileName)
		{
			if (logFileName == null)
			{
				return false;
			}
			lock (_lock)
			{
				return _ioProcessor.Export(logFileName, _logs);
			}
		}

		/// <summary>
		/// ログを追加します。
		/// </summary>
		/// <returns>追加できたら真</returns>
		public bool AddLog(ushort user, ushort operation, ushort stack, ushort speaker, ushort opt1, ushort opt2, uint opt3)
		{
			bool result = false;
			lock (_lock)
			{
				// The filter is read from the project parameters on every call, so a SetLogFilter
				// change applies to the next entry.
				LogFilteringParameter filter = GetFilter();
				if (LogFilteringProcessor.CheckLogFilter(operation, filter))
				{
					// Each entry is stamped with the current local time and takes the next ID from
					// the log manager.
					ulong date = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);
					LogInformation information = new LogInformation();
					information._id = _logs.GetIdCounter();
					information._date = date;
					information._user = user;
					information._operation = operation;
					information._stack = stack;
					information._speaker = speaker;
					information._option1 = opt1;
					information._option2 = opt2;
					information._loption = opt3;
					result = _logs.AddLog(information);
					if (result)
					{
						// The search view is refreshed only when the entry was actually stored.
						WpfUtility.BeginInvoke(new Action(UpdateSearchResult), DispatcherPriority.Normal, (Dispatcher)null);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// ログを削除します。
		/// </summary>
		/// <param name="id">ログID</param>
		/// <returns>削除できたら真</returns>
		public bool DeleteLog(ulong id)
		{
			lock (_lock)
			{
				// The entry leaves the current search result first and then the log store, both
				// steps under the same lock.
				LogInformation information = _logs.FindLog(id);
				if (information != null && _entity != null)
				{
					LogSearchProcessor.DeleteSearchLog(information, _entity);
				}
				return _logs.DeleteLog((uint)id);
			}
		}

		/// <summary>
		/// 検索結果のログを削除します。
		/// </summary>
		/// <param name="entity">検索結果</param>
		/// <returns>常に偽</returns>
		public bool DeleteSearchedLog(LogEntityManager entity)
		{
			// This always returns false even when logs were deleted.
			if (entity != null)
			{
				// IDs are captured before Clear empties the result collection, and the store
				// deletions follow under the lock.
				List<ulong> ids = entity.Collection.Select(item => item.ID).ToList();
				entity.Clear();
				lock (_lock)
				{
					foreach (ulong id in ids)
					{
						_logs.DeleteLog((uint)id);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 全てのログを削除します。
		/// </summary>
		/// <returns>削除できたら真</returns>
		public bool DeleteAllLog()
		{
			lock (_lock)
			{
				if (_entity != null)
				{
					// The open search result is cleared too, so the view does not keep listing
					// deleted entries.
					LogSearchProcessor.DeleteAllSearchLog(_entity);
				}
				return _logs.DeleteAllLog();
			}
		}

		/// <summary>
		/// ログの検索を開始します。
		/// </summary>
		/// <param name="findKey">検索キー</param>
		/// <param name="findVal">検索値</param>
		/// <param name="entity">検索結果の格納先</param>
		/// <returns>成功で真</returns>
		public bool StartSearch(ushort findKey, ulong findVal, LogEntityManager entity)
		{
			if (entity == null)
			{
				return false;
			}
			bool result = false;
			// Set regardless of whether the search succeeds, and only StopSearch clears it; Import
			// waits on this flag.
			_logOpen = true;
			lock (_lock)
			{
				result = LogSearchProcessor.StartSearch(findKey, findVal, _logs, entity);
				if (result)
				{
					// Key, value and target are remembered only on success, so that
					// UpdateSearchResult can rerun the same search later.
					_findKey = findKey;
					_findVal = findVal;
					_entity = entity;
				}
			}
			return result;
		}

		/// <summary>
		/// ログの検索を終了します。
		/// </summary>
		public void StopSearch()
		{
			lock (_lock)
			{
				// The stored result target is forgotten only when the search processor reports
				// that the stop succeeded.
				if (LogSearchProcessor.StopSearch(_entity))
				{
					_entity = null;
				}
			}
			_logOpen = false;
		}

		/// <summary>
		/// 検索結果を更新します。
		/// </summary>
		public void UpdateSearchResult()
		{
			// Reruns the remembered search into the remembered target. When Import or AddLog post
			// it, it runs on the dispatcher, and it takes no lock itself.
			LogSearchProcessor.StartSearch(_findKey, _findVal, _logs, _entity);
		}

		/// <summary>
		/// ログフィルタを設定します。
		/// </summary>
		/// <param name="logFilter">ログフィルタ</param>
		/// <returns>成功で真</returns>
		public bool SetLogFilter(LogFilteringParameter logFilter)
		{
			LogFilteringParameter filter = GetFilter();
			if (logFilter == null || filter == null)
			{
				return false;
			}
			// Updates the project's filter object in place, and AddLog reads that object through
			// GetFilter.
			filter.Copy(logFilter);
			return true;
		}
		#endregion

		#region private methods

		/// <summary>
		/// プロジェクトパラメータからログフィルタを取得します。
		/// </summary>
		/// <returns>ログフィルタ</returns>
		private LogFilteringParameter GetFilter()
		{
			// Looked up through the MainControlProcessor singleton's project parameters on each
			// call.
			return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.LogFilteringParameter;
		}
		#endregion
	}
	#endregion

	#region LogProcessor
	/// <summary>
	/// ログ処理を提供するクラスです。
	/// </summary>
	public sealed class LogProcessor
	{
		/// <summary>
		/// LogProcessorインスタンス
		/// </summary>
		private static volatile LogProcessor _unique;

		/// <summary>
		/// 初期化時に評価するスレッドロック用のオブジェクトインスタンス
		/// </summary>
		private static object _lock = new object();

		/// <summary>
		/// エンジン
		/// </summary>
		private readonly LogProcessorEngine _engine;

		/// <summary>
		/// ログ入出力処理
		/// </summary>
		private LogIOProcessor _ioProcessor;

		/// <summary>
		/// ログ管理
		/// </summary>
		private LogManager _logs;

		/// <summary>
		/// インターフェースを取得します。
		/// </summary>
		public ILogProcessor Interface
		{
			get { return _engine; }
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		private LogProcessor()
		{
			// The engine receives the same manager and I/O processor instances that this object
			// holds.
			_logs = new LogManager();
			_ioProcessor = new LogIOProcessor();
			_engine = new LogProcessorEngine(_logs, _ioProcessor);
		}

		/// <summary>
		/// インスタンスを取得します。
		/// 必要に応じて初期化処理がされます。
		/// </summary>
		/// <returns>LogProcessor</returns>
		[DebuggerStepThrough]
		public static LogProcessor GetInstance()
		{
			// Double-checked locking. The volatile field lets the unlocked check skip the lock
			// once the instance exists, and the second check under the lock stops two threads from
			// each creating one.
			if (_unique == null)
			{
				lock (_lock)
				{
					if (_unique == null)
					{
						_unique = new LogProcessor();
					}
				}
			}
			return _unique;
		}
	}
	#endregion

	#region LogFilteringProcessor
	/// <summary>
	/// ログフィルタの判定を行うクラスです。
	/// </summary>
	public sealed class LogFilteringProcessor
	{
		/// <summary>
		/// 操作種別がフィルタで収集対象か判定します。
		/// </summary>
		/// <param name="operation">操作種別</param>
		/// <param name="filter">ログフィルタ</param>
		/// <returns>収集対象なら真</returns>
		public static bool CheckLogFilter(ushort operation, LogFilteringParameter filter)
		{
			// Without a filter, nothing is logged.
			if (filter == null)
			{
				return false;
			}
			// Codes 1 and 2 share the project flag, 6 and 13 share the sync-preset flag, and 11
			// and 12 share the communication flag. For example, operation 13 with _syncPreset set
			// to 1 is collected, while an unlisted code such as 0 or 14 returns false.
			if (operation == 1 && filter._operationProject != 0)
			{
				return true;
			}
			if (operation == 2 && filter._operationProject != 0)
			{
				return true;
			}
			if (operation == 3 && filter._changePreset != 0)
			{
				return true;
			}
			if (operation == 4 && filter._loadPreset != 0)
			{
				return true;
			}
			if (operation == 5 && filter._storePreset != 0)
			{
				return true;
			}
			if (operation == 6 && filter._syncPreset != 0)
			{
				return true;
			}
			if (operation == 13 && filter._syncPreset != 0)
			{
				return true;
			}
			if (operation == 7 && filter._addStack != 0)
			{
				return true;
			}
			if (operation == 8 && filter._removeStack != 0)
			{
				return true;
			}
			if (operation == 9 && filter._changeStack != 0)
			{
				return true;
			}
			if (operation == 10 && filter._moveStack != 0)
			{
				return true;
			}
			if (operation == 11 && filter._operationComm != 0)
			{
				return true;
			}
			if (operation == 12 && filter._operationComm != 0)
			{
				return true;
			}
			return false;
		}
	}
	#endregion
}

/*
 * Keeps an ordered, thread-guarded list of log entries and exposes it as a read-only observable
 * view with change notifications. Every mutation of the inner list happens under one private lock
 * object, and the change event is a pass-through to the inner collection. Entries added from log
 * information go to the front, so the list reads newest first, while entries passed to Add go to
 * the end. Removal works either by entry reference or by log ID, and Find returns the first entry
 * from the front whose ID matches.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using MELDARIA.ALControlLib.LogProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
	/// <summary>
	/// ログ管理クラス
	/// </summary>
	public sealed class LogEntityManager
	{
		/// <summary>
		/// Only the methods in this class change this list, and each change they make runs inside a
		/// lock on _syncRoot.
		/// </summary>
		private readonly ObservableCollection<LogEntity> _logEntities;

		//--------------------------------------------------------------------------------
		public ReadOnlyObservableCollection<LogEntity> Collection
		{
			get;
			private set;
		}

		/// <summary>
		/// Subscribers attach straight to the inner collection, which raises the event
		/// synchronously during Add, Insert, Remove and Clear, so handlers run on the mutating
		/// thread while _syncRoot is still held.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add { _logEntities.CollectionChanged += value; }
			remove { _logEntities.CollectionChanged -= value; }
		}

		private readonly object _syncRoot = new object();

		//--------------------------------------------------------------------------------
		public LogEntityManager()
		{
			_logEntities = new ObservableCollection<LogEntity>();
			Collection = new ReadOnlyObservableCollection<LogEntity>(_logEntities);
		}

		public void Clear()
		{
			lock (_syncRoot)
			{
				ClearCollection();
			}
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// ログを先頭に追加する。
		/// </summary>
		/// <param name="log_info">ログ情報</param>
		/// <returns>真：追加</returns>
		public bool AddLog(LogInformation log_info)
		{
			if( log_info == null )
				return false;

			// Only the ID is taken from the log information, and the new entry is prepended.
			LogEntity entity = new LogEntity(log_info._id);
			return AddFront(entity);
		}

		/// <summary>
		/// ログを追加する。
		/// </summary>
		/// <param name="entity">ログ</param>
		/// <returns>真：追加</returns>
		public bool Add(LogEntity entity)
		{
			if (entity == null)
				return false;

			lock (_syncRoot)
			{
				_logEntities.Add(entity);
			}

			return true;
		}

		public bool AddFront(LogEntity entity)
		{
			if (entity == null)
				return false;

			// With an empty list, appending and inserting at index 0 give the same result, so this
			// case is handed to Add.
			if( _logEntities.Count <= 0 )
				return Add(entity);

			lock (_syncRoot)
			{
				_logEntities.Insert(0, entity);
			}

			return true;
		}


		//--------------------------------------------------------------------------------
		/// <summary>
		/// ログを削除する。
		/// </summary>
		/// <param name="entity">ログ</param>
		/// <returns>真：削除</returns>
		public bool Remove(LogEntity entity)
		{
			if (entity == null)
				return false;

			lock (_syncRoot)
			{
				// The return value is true whether or not the entry was actually in the list.
				_logEntities.Remove(entity);
			}

			return true;
		}

		/// <summary>
		/// ログ情報を削除する。
		/// </summary>
		/// <param name="log_info">ログ情報</param>
		/// <returns>真：削除</returns>
		public bool RemoveLog(LogInformation log_info)
		{
			if( log_info == null )
				return false;

			lock (_syncRoot)
			{
				// The matches are copied to a list first because removing from the collection
				// while LINQ is still enumerating it would throw InvalidOperationException; every
				// entry with the ID goes, and the method returns true even when nothing matched.
				List<LogEntity> removes = _logEntities.Where( entity => entity.ID == log_info._id ).ToList();

				removes.ForEach( entity => _logEntities.Remove( entity ) );
			}

			return true;
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// 指定したIDのログを検索する。
		/// </summary>
		/// <param name="id">ログID</param>
		/// <returns>ログ</returns>
		public LogEntity Find(ulong id)
		{
			// Scans from index 0 and skips null slots, returning the first entry with the ID, or
			// null if none has it; with duplicate IDs added through AddLog, the most recently
			// prepended one is found.
			int count;
			LogEntity entity;

			lock (_syncRoot)
			{
				LogEntity find_entity = null;

				count = _logEntities.Count;
				for (int i = 0; i < count; i++)
				{
					entity = _logEntities[i];

					if (entity == null)
						continue;

					if (entity.ID != id)
						continue;

					find_entity = entity;

					break;
				}

				return find_entity;
			}
		}

		//--------------------------------------------------------------------------------
		/// <summary>
		/// 全てのログを残さず消去する
		/// </summary>
		private void ClearCollection()
		{
			_logEntities.Clear();
		}
	}
}

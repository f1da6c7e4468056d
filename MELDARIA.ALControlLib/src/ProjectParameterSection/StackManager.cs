/*
 * Keeps the project's list of stacks in a SynchronizedCollection and issues stack IDs. Methods
 * take the collection's SyncRoot lock, which is reentrant, so GetStackId and TrashPreset can call
 * ListFind or LoadPreset while already holding it. Stacks are matched by _id, _name or _circle,
 * and preset load and store are forwarded to each stack in a circle.
 */
using System.Collections.Generic;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
	#region StackManager

	/// <summary>
	/// スタック情報の一覧を管理するクラスです。
	/// </summary>
	public sealed class StackManager
	{
		/// <summary>
		/// IDカウンタ初期値
		/// </summary>
		private const ushort ID_COUNTER_DEFAULT = 0;

		/// <summary>
		/// 無効ID
		/// </summary>
		private const ushort ID_INVALID = 65535;

		/// <summary>
		/// 未使用ID
		/// </summary>
		private const ushort ID_DISABLE = 0;

		/// <summary>
		/// ID最小値
		/// </summary>
		private const ushort ID_MIN = 1;

		#region Properties

		/// <summary>
		/// IDカウンタを取得、設定します。
		/// </summary>
		public ushort _idCounter { get; set; }

		/// <summary>
		/// スタック情報の一覧を取得します。
		/// </summary>
		public SynchronizedCollection<StackInformation> ListStackInformation { get; private set; }
		#endregion

		#region Constructor

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public StackManager()
		{
			ListStackInformation = new SynchronizedCollection<StackInformation>();
			SetDefault();
		}
		#endregion

		#region public methods

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void SetDefault()
		{
			// The counter starts at 0, so the first GetStackId returns 1 unless a stack already
			// uses that ID.
			_idCounter = ID_COUNTER_DEFAULT;
			ListClear();
		}

		/// <summary>
		/// スタック情報を追加します。
		/// </summary>
		/// <param name="Item">追加するスタック情報</param>
		/// <returns>成功で真</returns>
		public bool ListAdd(StackInformation Item)
		{
			if (Item == null)
			{
				return false;
			}
			lock (ListStackInformation.SyncRoot)
			{
				ListStackInformation.Add(Item);
				return true;
			}
		}

		/// <summary>
		/// スタック情報を削除します。
		/// </summary>
		/// <param name="Item">削除するスタック情報</param>
		/// <returns>成功で真</returns>
		public bool ListRemove(StackInformation Item)
		{
			if (Item == null)
			{
				return false;
			}
			lock (ListStackInformation.SyncRoot)
			{
				// Returns true for any non-null item, whether or not it was in the list.
				ListStackInformation.Remove(Item);
				return true;
			}
		}

		/// <summary>
		/// IDからスタック情報を検索します。
		/// </summary>
		/// <param name="key">スタックID</param>
		/// <returns>スタック情報。見つからなければnull</returns>
		public StackInformation ListFind(ushort key)
		{
			lock (ListStackInformation.SyncRoot)
			{
				for (int index = 0; index < ListStackInformation.Count; index++)
				{
					// Returns the first stack with this ID; if IDs were duplicated, later ones are
					// never reached.
					if (ListStackInformation[index]._id == key)
					{
						return ListStackInformation[index];
					}
				}
				return null;
			}
		}

		/// <summary>
		/// IDに一致するスタック情報を削除します。
		/// </summary>
		/// <param name="key">スタックID</param>
		/// <returns>削除できたら真</returns>
		public bool RemoveStack(ushort key)
		{
			lock (ListStackInformation.SyncRoot)
			{
				for (int index = 0; index < ListStackInformation.Count; index++)
				{
					StackInformation stack = ListStackInformation[index];
					if (stack != null && stack._id == key)
					{
						// Returns right after the first removal, so the loop does not continue
						// over a list that just shrank.
						ListStackInformation.Remove(stack);
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// スタック名が既に存在するか調べます。
		/// </summary>
		/// <param name="name">スタック名</param>
		/// <returns>存在すれば真</returns>
		public bool IsExistStackName(string name)
		{
			lock (ListStackInformation.SyncRoot)
			{
				// An empty name is never reported as existing.
				if (name.Length <= 0)
				{
					return false;
				}
				bool isExist = false;
				for (int index = 0; index < ListStackInformation.Count; index++)
				{
					StackInformation stack = ListStackInformation[index];
					if (stack != null && stack._name == name)
					{
						isExist = true;
						break;
					}
				}
				return isExist;
			}
		}

		/// <summary>
		/// 指定IDを除いてスタック名が既に存在するか調べます。
		/// </summary>
		/// <param name="name">スタック名</param>
		/// <param name="ignore_id">除外するスタックID</param>
		/// <returns>存在すれば真</returns>
		public bool IsExistStackName(string name, ushort ignore_id)
		{
			lock (ListStackInformation.SyncRoot)
			{
				if (name.Length <= 0)
				{
					return false;
				}
				bool isExist = false;
				for (int index = 0; index < ListStackInformation.Count; index++)
				{
					StackInformation stack = ListStackInformation[index];
					// Same search as the one-argument overload, except that the stack with
					// ignore_id is skipped, so a stack that keeps its own name during a rename
					// does not count as a clash.
					if (stack != null && stack._id != ignore_id && stack._name == name)
					{
						isExist = true;
						break;
					}
				}
				return isExist;
			}
		}

		/// <summary>
		/// サークルに属するスタックのプリセットをロードします。
		/// </summary>
		/// <param name="circle_id">サークルID</param>
		/// <param name="preset_number">プリセット番号</param>
		public void LoadPreset(ushort circle_id, ushort preset_number)
		{
			lock (ListStackInformation.SyncRoot)
			{
				for (int index = 0; index < ListStackInformation.Count; index++)
				{
					StackInformation stack = ListStackInformation[index];
					// Every stack in the circle loads the preset, not only the first, and null
					// entries are skipped.
					if (stack != null && stack._circle == circle_id)
					{
						stack.LoadPreset(preset_number);
					}
				}
			}
		}

		/// <summary>
		/// サークルに属するスタックのプリセットをストアします。
		/// </summary>
		/// <param name="circle_id">サークルID</param>
		/// <param name="preset_number">プリセット番号</param>
		public void StorePreset(ushort circle_id, ushort preset_number)
		{
			lock (ListStackInformation.SyncRoot)
			{
				for (int index = 0; index < ListStackInformation.Count; index++)
				{
					StackInformation stack = ListStackInformation[index];
					if (stack != null && stack._circle == circle_id)
					{
						stack.StorePreset(preset_number);
					}
				}
			}
		}

		/// <summary>
		/// 編集中のプリセットを破棄し、保存済みのプリセットを読み直します。
		/// </summary>
		/// <param name="circle_id">サークルID</param>
		/// <param name="preset_number">プリセット番号</param>
		public void TrashPreset(ushort circle_id, ushort preset_number)
		{
			lock (ListStackInformation.SyncRoot)
			{
				// Monitor locks are reentrant, so LoadPreset can take SyncRoot again while this
				// method holds it.
				LoadPreset(circle_id, preset_number);
			}
		}

		/// <summary>
		/// 未使用のスタックIDを払い出します。
		/// </summary>
		/// <returns>スタックID</returns>
		public ushort GetStackId()
		{
			lock (ListStackInformation.SyncRoot)
			{
				do
				{
					// Trace: with the counter at 65534 it becomes 65535, the invalid ID, and is
					// reset to 1. Zero is skipped the same way, so issued IDs stay within
					// 1..65534.
					_idCounter++;
					if (_idCounter == ID_DISABLE || _idCounter == ID_INVALID)
					{
						_idCounter = ID_MIN;
					}
				} while (ListFind(_idCounter) != null);
				return _idCounter;
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// 一覧をクリアします。
		/// </summary>
		private void ListClear()
		{
			lock (ListStackInformation.SyncRoot)
			{
				ListStackInformation.Clear();
			}
		}
		#endregion
	}
	#endregion
}

/*
 * Holds ten byte-valued log filter settings, one for each kind of logged event, such as preset
 * changes, stack edits and communication or project operations. A new instance is set to the
 * defaults, all of which are 1, and Copy overwrites every field from another instance.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
	/// <summary>
	///	ログのフィルタリングパラメータクラス
	/// </summary>
	sealed public class LogFilteringParameter
	{
		#region 定数

		/// <summary>
		///	プリセット変更デフォルト値
		/// </summary>
		private const byte CHANGE_PRESET_DEFAULT		= 1;

		/// <summary>
		///	プリセット取得デフォルト値
		/// </summary>
		private const byte LOAD_PRESET_DEFAULT		= 1;

		/// <summary>
		///	プリセット設定デフォルト値
		/// </summary>
		private const byte STORE_PRESET_DEFAULT		= 1;

		/// <summary>
		///	プリセット同期デフォルト値
		/// </summary>
		private const byte SYNC_PRESET_DEFAULT		= 1;

		/// <summary>
		///	スタック増設デフォルト値
		/// </summary>
		private const byte ADD_STACK_DEFAULT		= 1;

		/// <summary>
		///	スタック削除デフォルト値
		/// </summary>
		private const byte REMOVE_STACK_DEFAULT		= 1;

		/// <summary>
		///	スタック変更デフォルト値
		/// </summary>
		private const byte CHANGE_STACK_DEFAULT		= 1;

		/// <summary>
		///	スタック移動デフォルト値
		/// </summary>
		private const byte MOVE_STACK_DEFAULT		= 1;

		/// <summary>
		///	通信操作デフォルト値
		/// </summary>
		private const byte OPERATION_COMM_DEFAULT	= 1;

		/// <summary>
		///	プロジェクト操作デフォルト値
		/// </summary>
		private const byte OPERATION_PROJECT_DEFAULT	= 1;

		#endregion

		#region Prop

		/// <summary>
		/// The settings are public properties with public setters, so any caller can change one
		/// directly; Copy and SetDefault always touch all ten together.
		/// </summary>
		public byte _changePreset { get; set; }
		public byte _loadPreset { get; set; }
		public byte _storePreset { get; set; }
		public byte _syncPreset { get; set; }
		public byte _addStack { get; set; }
		public byte _removeStack { get; set; }
		public byte _changeStack { get; set; }
		public byte _moveStack { get; set; }
		public byte _operationComm { get; set; }
		public byte _operationProject { get; set; }

		#endregion

		#region コンストラクタ

		/// <summary>
		///	コンストラクタ
		/// </summary>
		public LogFilteringParameter()
		{
			// Without this call every field would start at 0 instead of the default 1.
			SetDefault();
		}

		#endregion

		#region パブリック関数

		/// <summary>
		///	パラメータコピー
		/// </summary>
		/// <param name="parameterClass">コピー元クラス</param>
		/// <returns>成否</returns>
		public bool Copy(LogFilteringParameter parameterClass)
		{
			// A null source returns false and leaves all ten settings as they were.
			if (parameterClass == null) { return false; }

			// Values are copied byte for byte with no range check, so a source holding 0 or 2 is
			// taken as is.
			_changePreset = parameterClass._changePreset;

			_loadPreset = parameterClass._loadPreset;

			_storePreset = parameterClass._storePreset;

			_syncPreset = parameterClass._syncPreset;

			_addStack = parameterClass._addStack;

			_removeStack = parameterClass._removeStack;

			_changeStack = parameterClass._changeStack;

			_moveStack = parameterClass._moveStack;

			_operationComm = parameterClass._operationComm;

			_operationProject = parameterClass._operationProject;

			// True once all ten fields are copied; there is no partial-failure case.
			return true;
		}

		/// <summary>
		///	デフォルト値設定
		/// </summary>
		public void SetDefault()
		{
			//プリセット変更
			_changePreset = CHANGE_PRESET_DEFAULT;

			//プリセット取得
			_loadPreset = LOAD_PRESET_DEFAULT;

			//プリセット設定
			_storePreset = STORE_PRESET_DEFAULT;

			//プリセット同期
			_syncPreset = SYNC_PRESET_DEFAULT;

			//スタック増設
			_addStack = ADD_STACK_DEFAULT;

			//スタック削除
			_removeStack = REMOVE_STACK_DEFAULT;

			//スタック変更
			_changeStack = CHANGE_STACK_DEFAULT;

			//スタック移動
			_moveStack = MOVE_STACK_DEFAULT;

			//通信操作
			_operationComm = OPERATION_COMM_DEFAULT;

			//プロジェクト操作
			_operationProject = OPERATION_PROJECT_DEFAULT;
		}

		#endregion
	}
}

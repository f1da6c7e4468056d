using System.Diagnostics;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
	#region ProjectParameterManager

	/// <summary>
	/// プロジェクトパラメータを管理するクラスです。
	/// </summary>
	public sealed class ProjectParameterManager
	{
		/// <summary>
		/// ProjectParameterManagerインスタンス
		/// </summary>
		private static volatile ProjectParameterManager _unique;

		/// <summary>
		/// 初期化時に評価するスレッドロック用のオブジェクトインスタンス
		/// </summary>
		private static object _lock = new object();

		/// <summary>
		/// エンジン
		/// </summary>
		private readonly ProjectParameterEngine _engine;

		/// <summary>
		/// 入出力処理
		/// </summary>
		private ProjectParameterIOProcessor _ioProcessor;

		/// <summary>
		/// パラメータ
		/// </summary>
		private ProjectParameter _parameter;

		/// <summary>
		/// インターフェースを取得します。
		/// </summary>
		public IProjectParameter Interface
		{
			get { return _engine; }
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public ProjectParameterManager()
		{
			_parameter = new ProjectParameter();
			_ioProcessor = new ProjectParameterIOProcessor();
			_engine = new ProjectParameterEngine(_ioProcessor, _parameter);
		}

		/// <summary>
		/// インスタンスを取得します。
		/// 必要に応じて初期化処理がされます。
		/// </summary>
		/// <returns>ProjectParameterManager</returns>
		[DebuggerStepThrough]
		public static ProjectParameterManager GetInstance()
		{
			// Double-checked locking on a volatile field creates only one instance when threads
			// race. The constructor is public, so other instances can still be made directly.
			if (_unique == null)
			{
				lock (_lock)
				{
					if (_unique == null)
					{
						_unique = new ProjectParameterManager();
					}
				}
			}
			return _unique;
		}
	}
	#endregion
}

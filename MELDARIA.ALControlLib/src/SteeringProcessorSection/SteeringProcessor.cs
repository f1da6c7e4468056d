/*
 * A process-wide singleton that creates one SteeringProcessorEngine on first request and exposes
 * it only through the ISteeringProcessor interface, so callers never reach the engine type
 * directly.
 */
namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
	/// <summary>
	/// ステアリング機能の解析の実行を行うクラスです。
	/// <para>ASSET8では、以下の挙動を確認しています。</para>
	/// <para>　起動時に生成します。（一つのアプリがプロセスが同時に複数インスタンス存在することはありません）</para>
	/// </summary>
	/// <create>2010.11.02</create>
	/// <update>2010.11.02</update>
	/// <update>2010.11.02 - Initial Version.</update>
	public sealed class SteeringProcessor
	{
		#region Definitions of ENUM

		internal enum SimulationResultENUM
		{
			/// <summary>
			/// Canceled takes the value 2 implicitly; FatalError is set to -1 explicitly, outside
			/// the 0-based sequence.
			/// </summary>
			Success = 0,
			Failure,
			Canceled,
			FatalError = -1,
		}

		#endregion

		#region Variable declarations

		/// <summary>
		/// シングルトンパターン用インスタンス
		/// </summary>
		private static volatile SteeringProcessor _unique = null;

		/// <summary>
		/// シングルトンロック用オブジェクト
		/// </summary>
		private static object _lock = new object();

		private readonly SteeringProcessorEngine _engine;

		#endregion

		#region Variable property

		/// <summary>
		/// 操作機能解析のインターフェースを取得します。
		/// </summary>
		public ISteeringProcessor Interface
		{
			get
			{
				return this._engine;
			}
		}

		#endregion

		#region Variable method

		/// <summary>
		/// 操作機能解析の単一インスタンスを取得します。
		/// </summary>
		/// <create>2010.05.07</create>
		/// <update>2010.11.02</update>
		/// <returns>操作機能解析の単一インスタンスへの参照</returns>
		[System.Diagnostics.DebuggerStepThrough]
		static public SteeringProcessor GetInstance()
		{
			// This is double-checked locking. The outer check skips the lock once the instance
			// exists. The inner check stops two threads that both saw null from each building an
			// instance. volatile on _unique keeps the published reference visible across threads.
			if (_unique == null)
			{
				lock (_lock)
				{
					if (_unique == null)
					{
						_unique = new SteeringProcessor();
					}
				}
			}
			return _unique;
		}

		#endregion

		#region Construction & Destruction

		private SteeringProcessor()
		{
			// The engine is created once here and never replaced, since the field is readonly.
			this._engine = new SteeringProcessorEngine();
		}

		#endregion
	}
}

/*
 * Holds an editable copy of an impediment filtering parameter set. Load remembers the source
 * object and copies its values into Configure, edits go to Configure, and Store copies them back
 * into the remembered source.
 */
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
	#region WorkMemoryImpedimentConfigure
	/// <summary>
	/// 本体インピーダンス・ブザー設定を編集用に保持するワークメモリクラスです。
	/// </summary>
	public sealed class WorkMemoryImpedimentConfigure
	{
		#region Field

		/// <summary>
		/// 読み込み元の設定をここに保持するよ。
		/// </summary>
		private ImpedimentFilteringParameter _origin;
		#endregion

		#region Properties

		/// <summary>
		/// 編集中の設定インスタンスを取得します。
		/// </summary>
		public ImpedimentFilteringParameter Configure { get; private set; }
		#endregion

		#region Constructor

		/// <summary>
		/// 初期化を行うコンストラクタです。
		/// </summary>
		public WorkMemoryImpedimentConfigure()
		{
			_origin = null;
			Configure = new ImpedimentFilteringParameter();
		}
		#endregion

		#region public methods

		/// <summary>
		/// 読み込み元の設定をワークメモリへコピーします。
		/// </summary>
		/// <param name="origin">読み込み元</param>
		/// <returns>成功で真</returns>
		public bool Load(ImpedimentFilteringParameter origin)
		{
			if (origin == null)
			{
				return false;
			}
			if (Configure == null)
			{
				return false;
			}
			// The source reference is kept only after both checks pass, so a failed Load leaves
			// the previous source in place.
			_origin = origin;
			Configure.Copy(origin);
			return true;
		}

		/// <summary>
		/// ワークメモリの設定を読み込み元へ書き戻します。
		/// </summary>
		/// <returns>成功で真</returns>
		public bool Store()
		{
			// Calling Store before any successful Load fails because no source has been
			// remembered.
			if (_origin == null)
			{
				return false;
			}
			if (Configure == null)
			{
				return false;
			}
			_origin.Copy(Configure);
			return true;
		}
		#endregion
	}
	#endregion
}

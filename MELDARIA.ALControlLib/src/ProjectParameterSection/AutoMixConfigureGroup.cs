/*
 * Bundles the auto-mixer, gate and ducker configuration values into one serializable object. The
 * constructor sets its three references once, and they cannot be reassigned from outside.
 */
using System;
using MELDARIA.ALControlLib.Common;
using MELDARIA.WpfLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
	#region StructDefine

	/// <summary>
	/// パラメーターをグループ化したデータを扱うクラスです。
	/// 
	/// 自動ミキシング／ダック／ゲートで使用するお手製構造体みたいなもんですわ。
	/// </summary>
	[Serializable]
	public sealed class AutoMixConfigureGroup
	{
		#region Properties

		/// <summary>
		/// AutoMixer設定値を取得します。
		/// </summary>
		public MixerAutoMixCfgTAG MixerAutoMixConfigure { get; private set; }

		/// <summary>
		/// ゲート設定値を取得します。
		/// </summary>
		public MixerGateCfgTAG MixerGateConfigure { get; private set; }

		/// <summary>
		/// ダッカー設定値を取得します。
		/// </summary>
		public MixerDuckerCfgTAG MixerDuckerConfigure { get; private set; }
		#endregion

		#region Constructor

		/// <summary>
		/// 自動ミキシング設定をパッケージしたクラス。
		/// </summary>
		/// <param name="autoMixConfig">オートミキサー</param>
		/// <param name="gateConfig">ゲート</param>
		/// <param name="duckerConfig">ダッカー</param>
		public AutoMixConfigureGroup(MixerAutoMixCfgTAG autoMixConfig, MixerGateCfgTAG gateConfig, MixerDuckerCfgTAG duckerConfig)
		{
			// Arguments are stored as given with no null check, so a property is null if the
			// caller passed null.
			this.MixerAutoMixConfigure = autoMixConfig;
			this.MixerGateConfigure = gateConfig;
			this.MixerDuckerConfigure = duckerConfig;
		}
		#endregion

	}
	#endregion
}

namespace MELDARIA.ALControlLib.AppParameterSection
{
    /// <summary>
    /// 設定情報を参照を委譲するクラス
    /// </summary>
	public interface IAppParameter
	{
        /// <summary>
        /// アプリケーション設定情報への参照を委譲する
        /// </summary>
		AppParameter Parameter { get; }

        /// <summary>
        /// アプリケーション設定情報をインポートを委譲する
        /// </summary>
		bool Import();
	}
}

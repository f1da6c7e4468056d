/*
 * Groups one stack's routing parameters: a single static configure plus one routing configure per
 * speaker preset, with the count given by Common.Constant.SYS_SPK_PRESET_NUM. Copy and SetDefault
 * pass straight through to each part in turn.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// ルーティング プリセット マネージャクラス
    /// 仕様（テーブル）に対するクラス
    /// </summary>
    public sealed class RoutingPresetManager
	{
		#region パブリック プロパティ

		/// <summary>
		/// ルーティング静的設定クラス
		/// </summary>
		public RoutingStaticConfigure RoutingStaticConfigure { get; private set; }

		/// <summary>
		/// ルーティング設定クラス
		/// </summary>
		public RoutingConfigure[] RoutingConfigure { get; private set; }

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RoutingPresetManager()
		{
			RoutingStaticConfigure = new RoutingStaticConfigure();

			// Every slot is filled here, so Copy and SetDefault can index each preset without null
			// checks.
			RoutingConfigure = new RoutingConfigure[Common.Constant.SYS_SPK_PRESET_NUM];
			for (int i = 0; i < Common.Constant.SYS_SPK_PRESET_NUM; i++)
			{
				RoutingConfigure[i] = new RoutingConfigure();
			}
		}

		#endregion

		#region パブリック関数

		/// <summary>
		/// パラメータコピー
		/// </summary>
		/// <param name="parameterClass">コピー元クラス</param>
		/// <returns>成否</returns>
		public bool Copy(RoutingPresetManager parameterClass)
		{
			if (parameterClass == null) { return false; }

			//ルーティング静的設定
			if (!RoutingStaticConfigure.Copy(parameterClass.RoutingStaticConfigure)) { return false; }

			//ルーティング設定クラス
			for (int i = 0; i < Common.Constant.SYS_SPK_PRESET_NUM; i++)
			{
				// Copying stops at the first part that fails; parts already copied, including the
				// static configure, keep their new values, so false can mean a partly updated
				// manager.
				if (!RoutingConfigure[i].Copy(parameterClass.RoutingConfigure[i])) { return false; }
			}

			return true;
		}

		/// <summary>
		/// デフォルト値設定
		/// </summary>
		public void SetDefault()
		{
			//ルーティング静的設定
			RoutingStaticConfigure.SetDefault();

			//ルーティング設定クラス
			for (int i = 0; i < Common.Constant.SYS_SPK_PRESET_NUM; i++)
			{
				RoutingConfigure[i].SetDefault();
			}
		}

		#endregion
	}
}

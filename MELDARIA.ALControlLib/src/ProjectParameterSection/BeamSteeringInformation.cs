using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{

	/// <summary>
	/// ビームステアリング情報クラス
	/// 仕様（テーブル）に対するクラス
	/// </summary>
	sealed public class BeamSteeringInformation
	{
		#region 定数

		/// <summary>
		/// 使用フラグ・初期値
		/// </summary>
		const byte USE_DEFAULT = 0;

		/// <summary>
		/// 角度(10^-2)・初期値
		/// </summary>
		const Int64 ANGLE_DEFAULT = 0;

		/// <summary>
		///	帯域(Hz)・初期値
		/// </summary>
		const Int64 BAND_DEFAULT = 0;

		/// <summary>
		///	有効距離(10^-2)・初期値
		/// </summary>
		const Int64 VALID_DISTANCE_DEFAULT = 10000;

		#endregion

		#region Prop

		/// <summary>
		/// _angle and _validDistance are in units of 10^-2 and _band is in Hz. Example: the default
		/// valid distance of 10000 means 100.00, and an angle of 4500 means 45.00.
		/// </summary>
		public byte _use { get; set; }
		public Int64 _angle { get; set; }
		public Int64 _band { get; set; }
		public Int64 _validDistance { get; set; }

		#endregion

		#region コンストラクタ

		/// <summary>
		///	コンストラクタ
		/// </summary>
		public BeamSteeringInformation()
		{
			SetDefault();
		}

		#endregion

		#region パブリック関数

		/// <summary>
		/// パラメータコピー
		/// </summary>
		/// <param name="parameterClass">コピー元クラス</param>
		/// <returns>成否</returns>
		public bool Copy(BeamSteeringInformation parameterClass)
		{
			// A null source returns false and leaves every field unchanged.
			if (parameterClass == null) { return false; }

			//使用フラグ
			_use = parameterClass._use;

			//角度(10^-2)
			_angle = parameterClass._angle;

			//帯域(Hz)
			_band					= parameterClass._band;
			
			//有効距離
			_validDistance			= parameterClass._validDistance;

			return true;
		}

		/// <summary>
		///	デフォルト値設定
		/// </summary>
		public void SetDefault()
		{
			//使用フラグ
			_use = USE_DEFAULT;

			//角度(10^-2)
			_angle = ANGLE_DEFAULT;

			//帯域(Hz)
			_band = BAND_DEFAULT;

			//有効距離
			_validDistance = VALID_DISTANCE_DEFAULT;
		}

		#endregion
	}
}

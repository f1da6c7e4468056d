/*
 * Holds beam steering simulation settings: an environment description, two beam entries (index 0
 * for single steering, index 1 for multi steering) and an auto-simulation flag stored as a byte.
 * Set and Get move these to and from a SteeringSimulationConfigureTAG field by field, while Copy
 * and SetDefault work between instances.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
	#region StructDefine

	/// <summary>
	/// ステアリングシミュレーション情報を扱うクラスです。
	/// </summary>
	public sealed class SteeringSimulationInformation
	{
		/// <summary>
		/// 自動シミュレーションを行うか否か
		/// </summary>
		private byte isAutoSimulation;

		#region Properties

		/// <summary>
		/// 環境情報を取得します。
		/// </summary>
		public SteeringEnvParameter EnvInformation { get; private set; }

		/// <summary>
		/// マルチステアリングか否かを取得、設定します。
		/// </summary>
		public bool IsMultiSteering
		{
			get
			{
				// Multi steering is on only when beam 1 has _use equal to exactly 1.
				return BeamSteeringInfo[Constant.INDEX_MULTI_STEERING]._use == 1;
			}
			set
			{
				// Every write also turns beam 0 on, so setting either true or false leaves the
				// single-steering beam in use.
				BeamSteeringInfo[Constant.INDEX_SINGLE_STEERING]._use = 1;
				BeamSteeringInfo[Constant.INDEX_MULTI_STEERING]._use = value ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// 自動シミュレーションか否かを取得、設定します。
		/// </summary>
		public bool IsAutoSimulation
		{
			get
			{
				// Only a stored byte of 1 reads as true, and Set can load other byte values from
				// the structure.
				return isAutoSimulation == 1;
			}
			set
			{
				isAutoSimulation = value ? (byte)1 : (byte)0;
			}
		}

		/// <summary>
		/// ビームステアリング情報を取得します。
		/// </summary>
		public BeamSteeringInformation[] BeamSteeringInfo { get; private set; }
		#endregion

		#region Constructor

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public SteeringSimulationInformation()
		{
			// Both beam entries and the environment must exist before SetDefault runs, because it
			// dereferences them.
			BeamSteeringInfo = new BeamSteeringInformation[2];
			for (int index = 0; index < 2; index++)
			{
				BeamSteeringInfo[index] = new BeamSteeringInformation();
			}
			EnvInformation = new SteeringEnvParameter();
			SetDefault();
		}
		#endregion

		#region public methods

		/// <summary>
		/// 情報を複製します。
		/// </summary>
		/// <param name="parameterClass">コピー元</param>
		/// <returns>コピー成功で真</returns>
		public bool Copy(SteeringSimulationInformation parameterClass)
		{
			if (parameterClass == null)
			{
				return false;
			}
			EnvInformation.Copy(parameterClass.EnvInformation);
			IsMultiSteering = parameterClass.IsMultiSteering;
			IsAutoSimulation = parameterClass.IsAutoSimulation;
			// This loop runs after the IsMultiSteering assignment, so the source's _use values for
			// both beams overwrite what that setter wrote.
			for (int index = 0; index < 2; index++)
			{
				BeamSteeringInfo[index].Copy(parameterClass.BeamSteeringInfo[index]);
			}
			return true;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void SetDefault()
		{
			EnvInformation.SetDefault();
			for (int index = 0; index < 2; index++)
			{
				BeamSteeringInfo[index].SetDefault();
			}
			// Runs after the beam defaults, so it leaves beam 0 in use and beam 1 off whatever
			// BeamSteeringInformation.SetDefault set.
			IsMultiSteering = false;
			IsAutoSimulation = false;
		}

		/// <summary>
		/// 構造体から情報を設定します。
		/// </summary>
		/// <param name="info">設定元</param>
		public void Set(ref SteeringSimulationConfigureTAG info)
		{
			// Only the width of the space is passed in, whereas Get writes the whole Space value
			// back.
			EnvInformation.SetSpace(info.space._width);
			EnvInformation.Stack = info.stack;
			EnvInformation.Audience[0] = info.audience1;
			EnvInformation.Audience[1] = info.audience2;
			BeamSteeringInfo[0]._use = info.beam1._use;
			BeamSteeringInfo[0]._angle = info.beam1._angle;
			BeamSteeringInfo[0]._band = info.beam1._band;
			BeamSteeringInfo[0]._validDistance = info.beam1._vd;
			BeamSteeringInfo[1]._use = info.beam2._use;
			BeamSteeringInfo[1]._angle = info.beam2._angle;
			BeamSteeringInfo[1]._band = info.beam2._band;
			BeamSteeringInfo[1]._validDistance = info.beam2._vd;
			// The raw byte is copied without turning it into 0 or 1, unlike the IsAutoSimulation
			// setter.
			isAutoSimulation = info.is_auto_simulation;
		}

		/// <summary>
		/// 構造体へ情報を取得します。
		/// </summary>
		/// <param name="info">格納先</param>
		public void Get(ref SteeringSimulationConfigureTAG info)
		{
			info.space = EnvInformation.Space;
			info.stack = EnvInformation.Stack;
			info.audience1 = EnvInformation.Audience[0];
			info.audience2 = EnvInformation.Audience[1];
			info.beam1._use = BeamSteeringInfo[0]._use;
			info.beam1._angle = BeamSteeringInfo[0]._angle;
			info.beam1._band = BeamSteeringInfo[0]._band;
			info.beam1._vd = BeamSteeringInfo[0]._validDistance;
			info.beam2._use = BeamSteeringInfo[1]._use;
			info.beam2._angle = BeamSteeringInfo[1]._angle;
			info.beam2._band = BeamSteeringInfo[1]._band;
			info.beam2._vd = BeamSteeringInfo[1]._validDistance;
			info.is_auto_simulation = isAutoSimulation;
		}
		#endregion

		#region Constant define

		/// <summary>
		/// ステアリング関連の定数クラスです。
		/// </summary>
		public class Constant
		{
			/// <summary>
			/// シングルステアリングのインデックス
			/// </summary>
			public const int INDEX_SINGLE_STEERING = 0;

			/// <summary>
			/// マルチステアリングのインデックス
			/// </summary>
			public const int INDEX_MULTI_STEERING = 1;
		}
		#endregion
	}
	#endregion
}

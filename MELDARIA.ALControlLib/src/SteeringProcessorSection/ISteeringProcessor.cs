/*
 * Declares the beam steering contract and its filter types. Beam settings are calculated per stack
 * id. Simulations are started, cancelled and reported through callbacks, and SPL maps are held per
 * stack. Results are saved, loaded and deleted per preset number, cloned between stacks, and
 * imported or exported by directory.
 */
using System.Collections.Generic;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
	/// <summary>
	/// FILTERKIND は、２０１１年９月１２日現在ではCoreLibと同義。
	/// FREQUnitから定数を持ってきたら不一致が起こった。
	/// CoreLibが200Hz供給が不可能なのは、fsの値依存なので
	/// 一致させる様、注意すること。
	/// </summary>
	public enum FILTERKIND
	{
		/// <summary>
		/// Member order fixes the underlying int values, from Thru = 0 to Delay = 12, so inserting
		/// or reordering members shifts every numeric value stored or exchanged elsewhere.
		/// </summary>
		Thru, PEQ, HPF6, LPF6, HPF12, LPF12, LoAttBst, HiAttBst, APF, Notch, HornEQ, Gain, Delay
	}

	/// <summary>
	/// EQParam is a struct, so assigning or passing it copies all six fields, and edits to a copy
	/// never reach the original.
	/// </summary>
	public struct EQParam
	{
		public FILTERKIND fkFilter;
		public int nFilterMode;
		public double dFreq;
		public double dGain;
		public double dQValue;
		public double dAlpha;
	}

	public delegate void SteeringSplMapCompleteCallback(ushort stack_id);

	public delegate void SteeringSimulationCompleteCallback(uint req_id, int result, ushort stack_id);

	public delegate void SimulationCompleteCallback(uint req_id, bool result, ushort stack_id);

	public delegate void SplMapCompleteCallback(ushort stack_id, uint freq, ushort[,] spl);



	public interface ISteeringProcessor
	{
		void SetSteeringSplMapCompleteCallback(SteeringSplMapCompleteCallback callback);
		/// <summary>
		/// This registers the int-result SteeringSimulationCompleteCallback.
		/// SimulationCompleteCallback has a bool result but otherwise the same parameters, and as a
		/// separate type it cannot be passed here.
		/// </summary>
		void SetSteeringSimulationCompleteCallback(SteeringSimulationCompleteCallback callback);

		IList<BeamSteeringInformation> CalculateBeamSetting(ushort stack_id, CalculateBeamSettingInterfaceParameter param);

		void BeginSimulation(uint req_id, SimulationInterfaceParameter param);
		void CancelSimulation(ushort stack_id);
		void CalculateFilter(SimulationInterfaceParameter param);
		void SetFilter(SpkInformation spk, int preset_no);

		// シミュレーションが出来るかどうか
		bool CanSimulate(ushort stack_id); //注)中のＢｏｏｌは使いまわされてる

		bool CanApply(ushort stack_id);//注)中のＢｏｏｌは使いまわされてる
		void Apply(ushort stack_id);
		
		/// <summary>
		/// ApplyしたかどうかのBool
		/// </summary>
		bool IsApplied(ushort stack_id);

		ushort[,] GetSplMap(ushort stack_id, uint freq);

		IDictionary<uint, ushort[,]> GetSplMap(ushort stack_id);

		/// <summary>
		/// シミュレーション情報を変更したとき（バックアップを削除する）
		/// </summary>
		bool NotifySimulationChanged(ushort stack_id);

		bool RemoveSimulationInformation(ushort stack_id);

		void ClearSimulationInformation();
		
		void SaveResult(ushort stack_id, ushort preset_number);

		void SaveResult(CircleInformation circle, ushort preset_number);

		void LoadResult(CircleInformation circle, ushort preset_number);

		void DeleteResult(ushort stack_id, ushort preset_number);

		void CreateClone(ushort source_stack_id, ushort destination_stack_id);

		void Import(SimulationInterfaceParameter param, IDictionary<uint, ushort[,]> splMap);

		void Import(string dir);

		void Export(string dir);
	}
}

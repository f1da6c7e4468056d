/*
 * Holds the adjustable lower and upper limits, and the default filter frequencies, that control
 * values are kept within, as one serializable settings object. The constructor calls SetDefault,
 * which copies each value from the nested Constant class into the matching property. A new
 * instance therefore always starts at the built-in limits, and callers may then overwrite
 * individual properties.
 */
using System;

namespace MELDARIA.ALControlLib.AppParameterSection
{
	/// <summary>
	/// コントロールの設定クラス
	/// </summary>
	[Serializable]
	public sealed class AppControlConfig
	{
		/// <summary>
		/// Each Max/Min pair bounds one control. With the defaults every Min is lower than its Max;
		/// for example, TrimGain runs from -200 to 200. The setters do no checking, however, so a
		/// caller can store an inverted pair.
		/// </summary>
		public int	TrimGainMax			{ get; set; }
		public int	TrimGainMin			{ get; set; }
		public int	CompThreshMax		{ get; set; }
		public int	CompThreshMin		{ get; set; }
		public int	CompGainMax			{ get; set; }
		public int	CompGainMin			{ get; set; }
		public double	CompFrequencyMax	{ get; set; }
		public double	CompFrequencyMin	{ get; set; }
		public int	CompMeterThresholdMax	{ get; set; }
		public int	CompMeterThresholdMin	{ get; set; }
		/// <summary>
		/// These are defaults, not limits. With the built-in values the LPF starts at 10000.0 and
		/// the HPF at 50.0, both inside the 20.0 to 20000.0 range of EQFreqMin and EQFreqMax.
		/// </summary>
		public double	LpfDefaultFrequency	{ get; set; }
		public double	HpfDefaultFrequency	{ get; set; }
		public double	EQFreqMax	{ get; set; }
		public double	EQFreqMin	{ get; set; }
		public int	FaderGainMax		{ get; set; }
		public int	FaderGainMin		{ get; set; }
		/// <summary>
		/// A second, lower floor next to FaderGainMin, by default -2048, well below the ordinary
		/// minimum of -699. FaderGrTrimMinDrop pairs the same way with FaderGrTrimMin (-2048
		/// against -799).
		/// </summary>
		public int	FaderGainMinDrop	{ get; set; }
		public int	FaderGrTrimMax		{ get; set; }
		public int	FaderGrTrimMin		{ get; set; }
		public int	FaderGrTrimMinDrop	{ get; set; }
		public int	GateThreshMax		{ get; set; }
		public int	GateThreshMin		{ get; set; }
		public int	GateHysteresisMax	{ get; set; }
		public int	GateHysteresisMin	{ get; set; }
		public int	GateDepthMax		{ get; set; }
		public int	GateDepthMin		{ get; set; }
		public int	DuckerPriorityMax	{ get; set; }
		public int	DuckerPriorityMin	{ get; set; }
		public int	DuckerDepthMax		{ get; set; }
		public int	DuckerDepthMin		{ get; set; }
		public int	GateMeterThreshMax	{ get; set; }
		public int	GateMeterThreshMin	{ get; set; }
		public int	RmsMeterMax			{ get; set; }
		public int	RmsMeterMin			{ get; set; }
		public int	DelayMax			{ get; set; }
		public int	DelayMin			{ get; set; }
		public int	LevelMin			{ get; set; }
		/// <summary>
		/// Unlike the other limits these two are short, so any value stored here must fit in -32768
		/// to 32767.
		/// </summary>
		public short	LevelMeterMin		{ get; set; }
		public short	LevelMeterMax		{ get; set; }
		
		// コンストラクタ
		public AppControlConfig()
		{
			SetDefault();
		}
		
		// デフォルトセット
		public void SetDefault()
		{
			TrimGainMax			= AppControlConfig.Constant.GAIN_MAX;
			TrimGainMin			= AppControlConfig.Constant.GAIN_MIN;
			CompThreshMax		= AppControlConfig.Constant.COMP_THRESH_MAX;
			CompThreshMin		= AppControlConfig.Constant.COMP_THRESH_MIN;
			CompGainMax			= AppControlConfig.Constant.COMP_GAIN_MAX;
			CompGainMin			= AppControlConfig.Constant.COMP_GAIN_MIN;
			CompFrequencyMax	= AppControlConfig.Constant.COMP_FREQ_MAX;
			CompFrequencyMin	= AppControlConfig.Constant.COMP_FREQ_MIN;
			CompMeterThresholdMax	= AppControlConfig.Constant.COMP_THRESHOLD_MAX;
			CompMeterThresholdMin	= AppControlConfig.Constant.COMP_THRESHOLD_MIN;
			LpfDefaultFrequency = AppControlConfig.Constant.LPF_FREQ_DEF;
			HpfDefaultFrequency = AppControlConfig.Constant.HPF_FREQ_DEF;
			EQFreqMax	= AppControlConfig.Constant.EQ_FREQ_MAX;
			EQFreqMin	= AppControlConfig.Constant.EQ_FREQ_MIN;
			FaderGainMax		= AppControlConfig.Constant.FADER_GAIN_MAX;
			FaderGainMin		= AppControlConfig.Constant.FADER_GAIN_MIN;
			FaderGainMinDrop	= AppControlConfig.Constant.FADER_GAIN_MIN_DROP;
			FaderGrTrimMax		= AppControlConfig.Constant.FADER_GR_TRIM_MAX;
			FaderGrTrimMin		= AppControlConfig.Constant.FADER_GR_TRIM_MIN;
			FaderGrTrimMinDrop	= AppControlConfig.Constant.FADER_GR_TRIM_MIN_DROP;
			GateThreshMax		= AppControlConfig.Constant.GATE_THRESH_MAX;
			GateThreshMin		= AppControlConfig.Constant.GATE_THRESH_MIN;
			GateHysteresisMax	= AppControlConfig.Constant.GATE_HYSTERESIS_MAX;
			GateHysteresisMin	= AppControlConfig.Constant.GATE_HYSTERESIS_MIN;
			GateDepthMax		= AppControlConfig.Constant.GATE_DEPTH_MAX;
			GateDepthMin		= AppControlConfig.Constant.GATE_DEPTH_MIN;
			DuckerPriorityMax	= AppControlConfig.Constant.DUCKER_PRIORITY_MAX;
			DuckerPriorityMin	= AppControlConfig.Constant.DUCKER_PRIORITY_MIN;
			DuckerDepthMax		= AppControlConfig.Constant.DUCKER_DEPTH_MAX;
			DuckerDepthMin		= AppControlConfig.Constant.DUCKER_DEPTH_MIN;
			GateMeterThreshMax	= AppControlConfig.Constant.GATE_METER_THRESH_MAX;
			GateMeterThreshMin	= AppControlConfig.Constant.GATE_METER_THRESH_MIN;
			RmsMeterMax			= AppControlConfig.Constant.RMS_METER_MAX;
			RmsMeterMin			= AppControlConfig.Constant.RMS_METER_MIN;
			DelayMax			= AppControlConfig.Constant.DELAY_MAX;
			DelayMin			= AppControlConfig.Constant.DELAY_MIN;
			LevelMin			= AppControlConfig.Constant.LEVEL_MIN;
			LevelMeterMin		= AppControlConfig.Constant.LEVEL_METER_MIN;
		    LevelMeterMax 		= AppControlConfig.Constant.LEVEL_METER_MAX;
		}
		
		/// <summary>
		///  定数定義用クラス
		/// </summary>
		public class Constant
        {
			public const int GAIN_MAX					= 200;
			public const int GAIN_MIN					= -200;
			public const int COMP_THRESH_MAX			= 20;
			public const int COMP_THRESH_MIN			= -20;
			public const int COMP_GAIN_MAX				= 10;
			public const int COMP_GAIN_MIN				= -70;
			public const double COMP_FREQ_MAX			= 20000.0;
			public const double COMP_FREQ_MIN			= 20.0;
			public const int COMP_THRESHOLD_MAX			= 20;
			public const int COMP_THRESHOLD_MIN			= -50;
			public const double LPF_FREQ_DEF			= 10000.0;
			public const double HPF_FREQ_DEF			= 50.0;
			public const double EQ_FREQ_MAX				= 20000.0;
			public const double EQ_FREQ_MIN				= 20.0;
			public const int FADER_GAIN_MAX				= 100;
			public const int FADER_GAIN_MIN				= -699;
			public const int FADER_GAIN_MIN_DROP		= -2048;
			public const int FADER_GR_TRIM_MAX			= 100;
			public const int FADER_GR_TRIM_MIN			= -799;
			public const int FADER_GR_TRIM_MIN_DROP		= -2048;
			public const int GATE_THRESH_MAX			= 20;
			public const int GATE_THRESH_MIN			= -50;
			public const int GATE_HYSTERESIS_MAX		= 10;
			public const int GATE_HYSTERESIS_MIN		= 0;
			/// <summary>
			/// Both depth ranges, gate and ducker, end at 0 and go down to -70, so no depth limit
			/// is positive.
			/// </summary>
			public const int GATE_DEPTH_MAX				= 0;
			public const int GATE_DEPTH_MIN				= -70;
			/// <summary>
			/// Three priority levels, 1 through 3.
			/// </summary>
			public const int DUCKER_PRIORITY_MAX		= 3;
			public const int DUCKER_PRIORITY_MIN		= 1;
			public const int DUCKER_DEPTH_MAX			= 0;
			public const int DUCKER_DEPTH_MIN			= -70;
			public const int GATE_METER_THRESH_MAX		= 20;
			public const int GATE_METER_THRESH_MIN		= -60;
			public const int RMS_METER_MAX				= 0;
			public const int RMS_METER_MIN				= -70;
			/// <summary>
			/// 32767 equals Int16.MaxValue and is the top of the delay range; DelayMin is 0.
			/// </summary>
			public const int DELAY_MAX					= 32767;
			public const int DELAY_MIN					= 0;
			public const int LEVEL_MIN					= -71;
			public const short LEVEL_METER_MIN			= -60;
			public const short LEVEL_METER_MAX			= 20;
        }
	}
}

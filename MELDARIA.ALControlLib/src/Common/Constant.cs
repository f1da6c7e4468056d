/*
 * Shared sizes, limits, sentinel IDs and simulation ranges used across the library. The only state
 * is the frequency array at the end. Because the other values are const, C# copies them into every
 * assembly that references them, so changing one means rebuilding each of those users. Being
 * readonly fixes only the array reference, so any code can still change its elements, which run
 * 4000, 2000, 1000, 500, each half the one before.
 */
namespace MELDARIA.ALControlLib.Common
{
	/// <create>2008.10.20</create>
	public static class Constant
	{
		/// <summary>
		/// A 6-byte MAC fits in the low 48 bits of a ulong and a 4-byte IPv4 address fits in a
		/// uint, the types SpeakerLanInformation uses for these values.
		/// </summary>
		public const int MAC_ADDRESS_SIZE			= 6;	//＋ MACアドレスのバイト数		(long)
		public const int IP_ADDRESS_SIZE			= 4;	//＋ IPアドレスのバイト数		(long)
	
		/// <summary>
		/// Both identify codes hold the same value, but they are separate constants, so changing
		/// one does not change the other.
		/// </summary>
		public const int SYS_IDENTIFY_CODE			= 1095514199;		//＋ 'ALEQ' ビッグエンディアン (long)
		public const int TCP_HEADER_IDENTIFY_CODE	= 1095514199;		//＋ 'ALEQ' ビッグエンディアン
		
		public const int SYS_SPEAKER_MAX			= 16;		//＋ スピーカー登録可能最大数	(long)
		public const int SYS_STACK_MAX				= 4;		//＋ スタック最大数				(long)
		public const int SYS_CIRCLE_MAX				= 1;		//＋ 円弧最大数					(long)
		/// <summary>
		/// SYS_STACK_MAX stacks of SYS_STACK_SPK_MAX speakers each gives 4 × 4 = 16, the same as
		/// SYS_SPEAKER_MAX.
		/// </summary>
		public const int SYS_STACK_SPK_MAX			= 4;		//＋ スタック毎のスピーカー最大数	(long)
		public const int SYS_STACK_BEAM_MAX			= 2;		//＋ スタック毎のビーム最大数	(long)
		public const int SYS_SPK_PRESET_NUM			= 32;		//＋ SPKのプリセット数			(long)
		public const int SYS_SYSTEM_PRESET_MAX		= 100;		//＋ システムのプリセット		(long)	〔追加 2008.11.20〕
		public const int SYS_COBRA_MAX				= 64;		//＋ コブラソフト数				(long)
		public const int SYS_COBRA_LIST_MAX			= 8;		//＋ コブラリスト数				(long)
		public const int SYS_COBRA_INPUT_NUM		= 4;		//＋ コブラインプット数 一つのコブラのインプット数 OPTにも参照有

		//６出力対応 mini追加8.15
		public const int SYS_COBRA_OUTPUT_NUM		= 2;	//＋ コブラアウトプット数

		public const int SYS_COBRA_CHANNEL			= 8;		//＋ コブラチャンネル数	（コブラの1ビットあたり仮想チャンネル数）
		public const int SYS_SYNC_FILTERS			= 7;		//＋ シンクロ対象数			(long)
		public const int SYS_PF_POINT_QIDX_NUM		= 2;		//＋ ﾊｲ/ﾛ-ﾊﾟｽﾌｨﾙﾀ-ｲﾝﾃﾞｯｸｽのﾃﾞ-ﾀ要素数
		public const int SYS_XOVER_POINT_NUM		= 4;	//＋ クロスオーバー要素数 mini追加8.15
		public const int SYS_EQ_POINT_NUM			= 8;		//＋ EQ要素数
		public const int SYS_STEER_EQ_POINT_NUM		= 6;		//＋ 操作ﾀｰｹﾞｯﾄEQの要素数
		public const int SYS_STEER_AUDIENCES		= 2;		//＋ フォーカス数		(long)
		public const int SYS_STEER_FPARAM_NUM		= 120;		//＋ フォーカスパラメータ	(long)
		public const int SYS_SPK_LEVEL_NUM			= 20;		//＋ 出力ﾚﾍ”ﾙ要素数
		public const int SYS_SPK_COMPRD_NUM			= 11;		//* 出力ﾚﾍ”ﾙ要素数+1
		public const int SYS_SPK_GATE_NUM			= 6;		//＋ Noise Gate要素数
		public const int SYS_SPK_DRIVER_NUM			= 8;		//＋ Speaker Driver要素数
		public const int SYS_MIXER_CH_NUM			= 6;		//＋ MIXチャンネル数 //6に変更 mini追加8.15
		public const int SYS_MIXER_OUTPUT_NUM		= 2;		//＋ MIX対象出力数

		public const byte FILTERING_PARAMETER_ENABLE	= 1;	//＋リンク可能
		public const byte FILTERING_PARAMETER_DISABLE	= 0;	//＋リンク禁止

		/// <summary>
		/// The IDs are WORD-sized, so 0xFFFF is the largest value a 16-bit ID can hold and 0x0000
		/// the smallest; the stack pair uses the same two values as the speaker pair.
		/// </summary>
		public const int SYS_SPEAKER_ID_INDEFINITE	= 0xFFFF;	//＋ スピーカー登録IDの未定義値	(WORD)
		public const int SYS_SPEAKER_ID_UNSET		= 0x0000;	//＋ スピーカー登録IDのﾕﾆｰｸ値		(WORD)
		public const int SYS_STACK_ID_INDEFINITE	= 0xFFFF;	//＋ スタック登録IDの未定義値		(WORD)
		public const int SYS_STACK_ID_UNSET			= 0x0000;	//＋ スタック登録IDのﾕﾆｰｸ値		(WORD)

		public const ushort		SYS_COBRANET_BUNDLE_INVALID			= 0x0000;	//＋ コブラバンドルの未割当 mini8.9

		public const int SYS_TCP_NETWORK_TIMER_INTERVAL	= 1000;

		public const int SYS_NAME_STRING_LENGTH_MAX	= 16;	//＋ スピーカ、スタック、プリセットの名前バッファ長
		public const int SYS_NAME_STRING_APPEND_LENGTH = 3; //＋ スタック、プリセットの名前の追加文字長

		/// <summary>
		/// FilterFProcessor uses its own literal loop bounds (4 pre-filter bands, 8 EQ bands, 6
		/// steering EQ bands) rather than these counts.
		/// </summary>
		public const byte LPF_HPF_FILTER_COUNT = 2;
		public const byte XOVER_FILTER_COUNT = 4;
		public const byte EQ_FILTER_COUNT = 8;

		public const byte INPUT_CHANNEL = 6;
		public const byte OUT_CHANNEL = 2;

		public const byte STATUS_PAIR_COUNT = 4;
		public const byte STATUS_SINGLE_COUNT = 8;

		public const byte INPUT_SELECTOR_CHANNEL = 8;

		public const int COBRANET_OUTPUT_BUNDLE_COUNT = 4; //20080707 Cobranet　プロパティ　出力バンドル数（アンプ）
		public const int COBRANET_INPUT_BUNDLE_COUNT = 64; //20080707 Cobranet　プロパティ　入力バンドル数


		/// <summary>
		/// These are the same 1/0 byte pair as FILTERING_PARAMETER_ENABLE/DISABLE.
		/// </summary>
		public const byte BYTE_TRUE				= 0x01;
		public const byte BYTE_FALSE				= 0x00;

		/// <summary>
		/// The length limits below exclude this field, so a full-length speaker name takes 2 + 96 =
		/// 98 in total.
		/// </summary>
		public const int STRING_LENGTH_FIELD_SIZE		= 2	;	//＋ 文字列長情報設定バイト数
		public const int PASSWORD_MAX				=							96	;//　/* 文字列長情報を含まない長さ*/
		public const int BUNDLE_NAME_LENGTH_MAX			=	96					;//　/* 文字列長情報を含まない長さ*/
		public const int STACK_NAME_LENGTH_MAX			=	96					;//　/* 文字列長情報を含まない長さ*/
		public const int SPEAKER_NAME_LENGTH_MAX		=	96					;//　/* 文字列長情報を含まない長さ*/
		public const int PRESET_NAME_LENGTH_MAX			=	96					;//　/* 文字列長情報を含まない長さ*/
								
		public const int STEERING_SIMULATION_IMAGE_HEIGHT = 305;
		public const int STEERING_SIMULATION_IMAGE_WIDTH = 800;

		public const int SYSTEM_PARAMETER_NUM						=	1;
		public const int SYSTEM_PARAMETER_SIZE						=	512;

		public const long TIMESTAMP_UNSET							= 1;

		//シミュレーション座標
		public const double MIN_POSITION							= 0;
		public const double MAX_AUDIENCE_POSITION					= 200;
		public const double MAX_SETTING_POSITION					= 200; //MAX_AUDIENCE_POSITIONと同数影響がある為注意
		public const int MIN_SPACE_WIDTH							= 10;
		public const int MAX_SPACE_WIDTH							= 200;

		/// <summary>
		/// Both angle ranges are symmetric about zero: settings span 60 (-30 to 30) and beams span
		/// 90 (-45 to 45).
		/// </summary>
		public const int MIN_SETTING_ANGLE							= -30;
		public const int MAX_SETTING_ANGLE							= 30;
		public const int MIN_BEAM_ANGLE								= -45;
		public const int MAX_BEAM_ANGLE								= 45;
		/// <summary>
		/// The upper bound of 200 matches MAX_AUDIENCE_POSITION, MAX_SETTING_POSITION and
		/// MAX_SPACE_WIDTH.
		/// </summary>
		public const int MIN_BEAM_VALID_DISTANCE						= 10;
		public const int MAX_BEAM_VALID_DISTANCE						= 200;
		public const int MIN_BEAM_WIDTH								= 0;
		public const int MAX_BEAM_WIDTH								= 45;

		/// <summary>
		/// This has the same value as MAX_BEAM_WIDTH, 45.
		/// </summary>
		public const int MAX_BEAM_WIDTH_AUTO							= 45;


		/// <summary>
		/// 操作シミュレーションの簡易解析で使われる周波数配列が定義されています。
		/// </summary>
		public static readonly uint[] SteeringSimulationFrequencies = 
		{
				4000,
				2000,
				1000,
				 500,
		};
	}
}

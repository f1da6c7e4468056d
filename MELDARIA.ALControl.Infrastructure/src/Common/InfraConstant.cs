/*
 * Holds fixed lookup tables that pair numeric codes or enum values with display strings from
 * UIResources. The tables cover presets, security categories and levels, log filters, log search
 * modes, dates, user levels and CobraNet outputs. Every table is built once in a static field
 * initializer when the class is first initialized, so the resource strings are read at that moment
 * and later changes to what UIResources returns do not reach these lists. Each property hands out
 * the same ReadOnlyCollection instance, which blocks adding, removing or replacing entries through
 * it. Entry order follows the array literal, which is not always key order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.Infrastructure.Common
{
	/// <summary>
	/// The CLR runs these static initializers once per application domain before first use, so all
	/// readers share one set of tables with no locking of their own.
	/// </summary>
	public static class InfraConstant
	{
		// ~ Static fields ====================================================
		private static readonly string _currentDirectoryDefault =
			Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		/// <summary>
		/// Thirty-two preset entries whose key is the one-based preset number, so key n sits at
		/// index n - 1; for example preset 5 is at index 4 with label ItemPreset05. Code that
		/// indexes by position must subtract one from the preset number.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<int, string>> _presetNames =
			new ReadOnlyCollection<KeyValuePair<int, string>>(new[]
			{
				new KeyValuePair<int, string>( 1, UIResources.ItemPreset01),
				new KeyValuePair<int, string>( 2, UIResources.ItemPreset02),
				new KeyValuePair<int, string>( 3, UIResources.ItemPreset03),
				new KeyValuePair<int, string>( 4, UIResources.ItemPreset04),
				new KeyValuePair<int, string>( 5, UIResources.ItemPreset05),
				new KeyValuePair<int, string>( 6, UIResources.ItemPreset06),
				new KeyValuePair<int, string>( 7, UIResources.ItemPreset07),
				new KeyValuePair<int, string>( 8, UIResources.ItemPreset08),
				new KeyValuePair<int, string>( 9, UIResources.ItemPreset09),
				new KeyValuePair<int, string>(10, UIResources.ItemPreset10),
				new KeyValuePair<int, string>(11, UIResources.ItemPreset11),
				new KeyValuePair<int, string>(12, UIResources.ItemPreset12),
				new KeyValuePair<int, string>(13, UIResources.ItemPreset13),
				new KeyValuePair<int, string>(14, UIResources.ItemPreset14),
				new KeyValuePair<int, string>(15, UIResources.ItemPreset15),
				new KeyValuePair<int, string>(16, UIResources.ItemPreset16),
				new KeyValuePair<int, string>(17, UIResources.ItemPreset17),
				new KeyValuePair<int, string>(18, UIResources.ItemPreset18),
				new KeyValuePair<int, string>(19, UIResources.ItemPreset19),
				new KeyValuePair<int, string>(20, UIResources.ItemPreset20),
				new KeyValuePair<int, string>(21, UIResources.ItemPreset21),
				new KeyValuePair<int, string>(22, UIResources.ItemPreset22),
				new KeyValuePair<int, string>(23, UIResources.ItemPreset23),
				new KeyValuePair<int, string>(24, UIResources.ItemPreset24),
				new KeyValuePair<int, string>(25, UIResources.ItemPreset25),
				new KeyValuePair<int, string>(26, UIResources.ItemPreset26),
				new KeyValuePair<int, string>(27, UIResources.ItemPreset27),
				new KeyValuePair<int, string>(28, UIResources.ItemPreset28),
				new KeyValuePair<int, string>(29, UIResources.ItemPreset29),
				new KeyValuePair<int, string>(30, UIResources.ItemPreset30),
				new KeyValuePair<int, string>(31, UIResources.ItemPreset31),
				new KeyValuePair<int, string>(32, UIResources.ItemPreset32)
			});

		/// <summary>
		/// The list shows one entry per kind of setting.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<SecurityCategory, string>> _categoryNames =
			new ReadOnlyCollection<KeyValuePair<SecurityCategory, string>>(new[]
			{
				new KeyValuePair<SecurityCategory, string>(SecurityCategory.Mute,    UIResources.TextMute),
				new KeyValuePair<SecurityCategory, string>(SecurityCategory.Gain,    UIResources.TextGain),
				new KeyValuePair<SecurityCategory, string>(SecurityCategory.Comp,    UIResources.TextComp),
				new KeyValuePair<SecurityCategory, string>(SecurityCategory.LpfHpf,  UIResources.TextLpfHpf),
				new KeyValuePair<SecurityCategory, string>(SecurityCategory.EQ,      UIResources.TextEQ),
				new KeyValuePair<SecurityCategory, string>(SecurityCategory.BandComp,UIResources.DialogProhibitionTextBandCOMP),
				new KeyValuePair<SecurityCategory, string>(SecurityCategory.Delay,   UIResources.TextDelay),
				new KeyValuePair<SecurityCategory, string>(SecurityCategory.BeamSteering, UIResources.DialogProhibitionTextBeamSteering)
			});

		/// <summary>
		/// One ProtectInfo per SecurityLevel, listed from Off to High. Each is built with the
		/// level, a short label and a longer detail text, and the four entries appear in that
		/// order.
		/// </summary>
		private static readonly ReadOnlyCollection<ProtectInfo> _protects =
			new ReadOnlyCollection<ProtectInfo>(new[]
			{
				new ProtectInfo(SecurityLevel.Off,  UIResources.ItemLevelOff,  UIResources.ItemLevelOffDetail),
				new ProtectInfo(SecurityLevel.Low,  UIResources.ItemLevelLow,  UIResources.ItemLevelLowDetail),
				new ProtectInfo(SecurityLevel.Mid,  UIResources.ItemLevelMid,  UIResources.ItemLevelMidDetail),
				new ProtectInfo(SecurityLevel.High, UIResources.ItemLevelHigh, UIResources.ItemLevelHighDetail)
			});

		/// <summary>
		/// Six operation-log kinds keyed by the LogFilterID enum rather than by int, in the same
		/// order as the DialogOperationLogSettingItem01 to 06 resources they are labelled with.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<LogFilterID, string>> _logKinds =
			new ReadOnlyCollection<KeyValuePair<LogFilterID, string>>(new[]
			{
				new KeyValuePair<LogFilterID, string>(LogFilterID.LoadProject,      UIResources.DialogOperationLogSettingItem01),
				new KeyValuePair<LogFilterID, string>(LogFilterID.LoadPreset,       UIResources.DialogOperationLogSettingItem02),
				new KeyValuePair<LogFilterID, string>(LogFilterID.SavePreset,       UIResources.DialogOperationLogSettingItem03),
				new KeyValuePair<LogFilterID, string>(LogFilterID.SyncronousPreset, UIResources.DialogOperationLogSettingItem04),
				new KeyValuePair<LogFilterID, string>(LogFilterID.ModifyStack,      UIResources.DialogOperationLogSettingItem05),
				new KeyValuePair<LogFilterID, string>(LogFilterID.Connected,        UIResources.DialogOperationLogSettingItem06)
			});

		/// <summary>
		/// Numeric log IDs with their labels. The keys are not contiguous (3, 7, 8 and 10 are
		/// absent) and not sorted, since 13 comes right after 6. A lookup by ID must therefore
		/// search by Key: for ID 13 the entry is at index 5, and ID 9 is at index 6.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<int, string>> _logFilterIDs =
			new ReadOnlyCollection<KeyValuePair<int, string>>(new[]
			{
				new KeyValuePair<int, string>( 1, UIResources.TextLogIdLoadProject),
				new KeyValuePair<int, string>( 2, UIResources.TextLogIdSaveProject),
				new KeyValuePair<int, string>( 4, UIResources.TextLogIdLoadPreset),
				new KeyValuePair<int, string>( 5, UIResources.TextLogIdSavePreset),
				new KeyValuePair<int, string>( 6, UIResources.TextLogIdSyncronousPreset),
				new KeyValuePair<int, string>(13, UIResources.TextLogIdSyncronousPresetToPc),
				new KeyValuePair<int, string>( 9, UIResources.TextLogIdModifyStack),
				new KeyValuePair<int, string>(11, UIResources.TextLogIdConnected),
				new KeyValuePair<int, string>(12, UIResources.TextLogIdUnconnected)
			});

		/// <summary>
		/// Impediment IDs 1, 2 and 4 to 7 with their labels; there is no entry for 3, so a search
		/// on that key finds nothing.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<int, string>> _impedimentFilterIDs =
			new ReadOnlyCollection<KeyValuePair<int, string>>(new[]
			{
				new KeyValuePair<int, string>(1, UIResources.TextImpedimentIdTemperatureError),
				new KeyValuePair<int, string>(2, UIResources.TextImpedimentIdOverCurrent),
				new KeyValuePair<int, string>(4, UIResources.TextImpedimentIdCobraNetDspError),
				new KeyValuePair<int, string>(5, UIResources.TextImpedimentIdDspError),
				new KeyValuePair<int, string>(6, UIResources.TextImpedimentIdFaultIn),
				new KeyValuePair<int, string>(7, UIResources.TextImpedimentIdNetworkError)
			});

		/// <summary>
		/// Only two modes exist, keyed 0 and 255 and labelled with the generated and recovered
		/// texts; any other mode value has no entry here.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<int, string>> _impedimentFilterModes =
			new ReadOnlyCollection<KeyValuePair<int, string>>(new[]
			{
				new KeyValuePair<int, string>(  0, UIResources.TextPhenomenonGenerated),
				new KeyValuePair<int, string>(255, UIResources.TextPhenomenonRecovered)
			});

		/// <summary>
		/// Enumerable.Range(2012, 39) yields 39 consecutive years in ascending order, 2012 first
		/// and 2050 last (2012 + 39 - 1); years outside that span are absent.
		/// </summary>
		private static readonly ReadOnlyCollection<int> _years =
			new ReadOnlyCollection<int>(Enumerable.Range(2012, 39).ToArray());

		/// <summary>
		/// Twelve months keyed 1 to 12, the same numbering DateTime.Month uses, so key m is at
		/// index m - 1; for example key 3 maps to ItemMar at index 2.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<int, string>> _months =
			new ReadOnlyCollection<KeyValuePair<int, string>>(new[]
			{
				new KeyValuePair<int, string>( 1, UIResources.ItemJan),
				new KeyValuePair<int, string>( 2, UIResources.ItemFeb),
				new KeyValuePair<int, string>( 3, UIResources.ItemMar),
				new KeyValuePair<int, string>( 4, UIResources.ItemApr),
				new KeyValuePair<int, string>( 5, UIResources.ItemMay),
				new KeyValuePair<int, string>( 6, UIResources.ItemJun),
				new KeyValuePair<int, string>( 7, UIResources.ItemJul),
				new KeyValuePair<int, string>( 8, UIResources.ItemAug),
				new KeyValuePair<int, string>( 9, UIResources.ItemSep),
				new KeyValuePair<int, string>(10, UIResources.ItemOct),
				new KeyValuePair<int, string>(11, UIResources.ItemNov),
				new KeyValuePair<int, string>(12, UIResources.ItemDec)
			});

		/// <summary>
		/// Two user levels: 255 for administrator, listed first, and 0 for operator; no other
		/// numeric level has a label here.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<int, string>> _userLevels =
			new ReadOnlyCollection<KeyValuePair<int, string>>(new[]
			{
				new KeyValuePair<int, string>(255, UIResources.UserLevelAdministrator),
				new KeyValuePair<int, string>(0, UIResources.UserLevelOperator)
			});

		/// <summary>
		/// Operation-log search types keyed 0 to 7 in ascending order, so each key equals its
		/// index; key 0 uses the shared TextLogSearchIDAll label.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<int, string>> _operationLogSearchTypes =
			new ReadOnlyCollection<KeyValuePair<int, string>>(new[]
			{
				new KeyValuePair<int, string>(0, UIResources.TextLogSearchIDAll),
				new KeyValuePair<int, string>(1, UIResources.TextLogSearchIDYear),
				new KeyValuePair<int, string>(2, UIResources.TextLogSearchIDYearMonth),
				new KeyValuePair<int, string>(3, UIResources.TextLogSearchIDYearMonthDay),
				new KeyValuePair<int, string>(4, UIResources.TextOperationLogSearchIDLogID),
				new KeyValuePair<int, string>(5, UIResources.TextStackName),
				new KeyValuePair<int, string>(6, UIResources.TextSpeakerName),
				new KeyValuePair<int, string>(7, UIResources.TextOperationLogSearchIDUserLevel)
			});

		/// <summary>
		/// Impediment-log search types reuse several labels of the operation-log list but with
		/// different keys: the year search is 4 here and 1 there, and the stack name search is 2
		/// here and 5 there. Entries are listed in the order 0, 4, 5, 6, 1, 7, 2, 3, so a key is
		/// not its index, and a value from one list must not be fed to the other.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<int, string>> _impedimentLogSearchTypes =
			new ReadOnlyCollection<KeyValuePair<int, string>>(new[]
			{
				new KeyValuePair<int, string>(0, UIResources.TextLogSearchIDAll),
				new KeyValuePair<int, string>(4, UIResources.TextLogSearchIDYear),
				new KeyValuePair<int, string>(5, UIResources.TextLogSearchIDYearMonth),
				new KeyValuePair<int, string>(6, UIResources.TextLogSearchIDYearMonthDay),
				new KeyValuePair<int, string>(1, UIResources.TextImpedimentLogSearchIDLogID),
				new KeyValuePair<int, string>(7, UIResources.TextImpedimentLogSearchIDMode),
				new KeyValuePair<int, string>(2, UIResources.TextStackName),
				new KeyValuePair<int, string>(3, UIResources.TextSpeakerName)
			});

		/// <summary>
		/// The Mute type (no output) is labelled with the Mute text.
		/// </summary>
		private static readonly ReadOnlyCollection<KeyValuePair<CobraNetOutputType, string>> _cobraNetOutputTypes =
			new ReadOnlyCollection<KeyValuePair<CobraNetOutputType, string>>(new[]
			{
				new KeyValuePair<CobraNetOutputType, string>(CobraNetOutputType.Mute,
				                                             UIResources.TextMute),
				new KeyValuePair<CobraNetOutputType, string>(CobraNetOutputType.MixOut,
				                                             UIResources.TextCobraNetOutputMixOut),
				new KeyValuePair<CobraNetOutputType, string>(CobraNetOutputType.AnalogIn,
				                                             UIResources.TextCobraNetOutputAnalogIn),
				new KeyValuePair<CobraNetOutputType, string>(CobraNetOutputType.MixOutDelay,
				                                             UIResources.TextCobraNetOutputMixOutDelay),
				new KeyValuePair<CobraNetOutputType, string>(CobraNetOutputType.AnalogInDelay,
				                                             UIResources.TextCobraNetOutputAnalogInDelay)
			});

		// ~ Public constants =================================================
		public const string MESSAGE_KEY_INFORMATION_DIALOG   = "InformationDialog";
		/// <summary>
		/// Being const, these strings are copied into every assembly that uses them when that
		/// assembly is compiled, so changing a value requires rebuilding those callers too.
		/// </summary>
		public const string MESSAGE_KEY_CONFIRM_DIALOG       = "ConfirmationDialog";

		public const string MESSAGE_RESOURCE_NAME_ERROR_STACK_NAME_NEEDED
			= "ErrorStackNameNeeded";
		public const string MESSAGE_RESOURCE_NAME_ERROR_SPEAKER_NAME_NEEDED
			= "ErrorSpeakerNameNeeded";

		/// <summary>
		/// Personal folder path, resolved once at class initialization through
		/// Environment.GetFolderPath, so it does not follow any later change of the environment
		/// during the run.
		/// </summary>
		public static string CurrentDirectoryDefault
		{
			get { return _currentDirectoryDefault; }
		}

		/// <summary>
		/// Each call returns the same shared instance rather than a copy.
		/// </summary>
		public static ReadOnlyCollection<KeyValuePair<int, string>> PresetNames
		{
			get { return _presetNames; }
		}

		public static ReadOnlyCollection<KeyValuePair<SecurityCategory, string>> CategoryNames
		{
			get { return _categoryNames; }
		}

		public static ReadOnlyCollection<ProtectInfo> Protects
		{
			get { return _protects; }
		}

		public static ReadOnlyCollection<KeyValuePair<LogFilterID, string>> LogKinds
		{
			get { return _logKinds; }
		}

		/// <summary>
		/// Entries come back in declaration order, not ID order, so bind or search by Key rather
		/// than by position.
		/// </summary>
		public static ReadOnlyCollection<KeyValuePair<int, string>> LogFilterIDs
		{
			get { return _logFilterIDs; }
		}

		public static ReadOnlyCollection<KeyValuePair<int, string>> ImpedimentFilterIDs
		{
			get { return _impedimentFilterIDs; }
		}

		public static ReadOnlyCollection<KeyValuePair<int, string>> ImpedimentFilterModes
		{
			get { return _impedimentFilterModes; }
		}

		public static ReadOnlyCollection<int> Years
		{
			get { return _years; }
		}

		public static ReadOnlyCollection<KeyValuePair<int, string>> Months
		{
			get { return _months; }
		}

		public static ReadOnlyCollection<KeyValuePair<int, string>> UserLevels
		{
			get { return _userLevels; }
		}

		public static ReadOnlyCollection<KeyValuePair<int, string>> OperationLogSearchTypes
		{
			get { return _operationLogSearchTypes; }
		}

		/// <summary>
		/// Shares part of its labels with OperationLogSearchTypes but uses other keys and a
		/// non-ascending order.
		/// </summary>
		public static ReadOnlyCollection<KeyValuePair<int, string>> ImpedimentLogSearchTypes
		{
			get { return _impedimentLogSearchTypes; }
		}

		/// <summary>
		/// Keyed by CobraNetOutputType, with five entries in the order Mute, MixOut, AnalogIn,
		/// MixOutDelay, AnalogInDelay.
		/// </summary>
		public static ReadOnlyCollection<KeyValuePair<CobraNetOutputType, string>> CobraNetOutputTypes
		{
			get { return _cobraNetOutputTypes; }
		}
	}
}

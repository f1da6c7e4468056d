/*
 * Exposes one impediment log record, picked by ID, as read-only display values: its date, its
 * impediment kind, whether it occurred or recovered, and its stack and speaker names. No record is
 * cached. Each property getter calls GetImpLogInformation, which goes through the
 * MainControlProcessor singleton to the impediment log manager and looks the ID up with
 * FindImpLog. Every read therefore reflects the current log and repeats the search. When no
 * manager or no matching record is found, each property returns a neutral default instead of
 * throwing, and stack and speaker names are resolved through the lookups inherited from
 * LogEntityBase.
 */
using System;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ImpedimentProcessorSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// インピーダンスエンティティ。
    /// </summary>
    public sealed class ImpedimentEntity : LogEntityBase
    {
        #region Public properties

        /// <summary>
        /// ID。
        /// </summary>
        public ulong ID { get; set; }

        /// <summary>
        /// 日付取得プロパティ。
        /// </summary>
        public DateTime Date
        {
            get
            {
                ImpLogInformation log = this.GetImpLogInformation();
                if (log == null)
                {
                    return DateTime.MinValue;
                }

                // The raw ulong date is turned into a DateTime by UtilityProcessor; how the value
                // is encoded is decided there, not in this class.
                return UtilityProcessor.ConvertUlong2DateTime(log.Date);
            }
        }

        /// <summary>
        /// ログIDプロパティ。
        /// </summary>
        public ImpedimentFilterID LogID
        {
            get
            {
                ImpLogInformation log = this.GetImpLogInformation();
                if (log == null)
                {
                    return ImpedimentFilterID.Unkown;
                }

                // Maps the raw ushort code to the enum by comparing it with each listed member's
                // numeric value; any code not listed here, including one added to the enum but not
                // to this switch, falls through to Unkown.
                switch (log.Impediment)
                {
                    case (ushort)ImpedimentFilterID.TemperatureError:
                        return ImpedimentFilterID.TemperatureError;

                    case (ushort)ImpedimentFilterID.OverCurrent:
                        return ImpedimentFilterID.OverCurrent;

                    case (ushort)ImpedimentFilterID.SupplyVoltageError:
                        return ImpedimentFilterID.SupplyVoltageError;

                    case (ushort)ImpedimentFilterID.CobraNetDspError:
                        return ImpedimentFilterID.CobraNetDspError;

                    case (ushort)ImpedimentFilterID.DspError:
                        return ImpedimentFilterID.DspError;

                    case (ushort)ImpedimentFilterID.FaultIn:
                        return ImpedimentFilterID.FaultIn;

                    case (ushort)ImpedimentFilterID.NetworkError:
                        return ImpedimentFilterID.NetworkError;
                }

                return ImpedimentFilterID.Unkown;
            }
        }

        /// <summary>
        /// 現象プロパティ取得クラス。
        /// </summary>
        public PhenomenonKind Phenomenon
        {
            get
            {
                ImpLogInformation log = this.GetImpLogInformation();
                if (log == null)
                {
                    return PhenomenonKind.Unknown;
                }

                // Only the two exact mode bytes 0x00 and 0xFF are recognized; any other value, for
                // example 0x01, is reported as Unknown.
                switch (log.Mode)
                {
                    // 発生
                    case 0x00:
                        return PhenomenonKind.Generated;

                    // 復旧
                    case 0xFF:
                        return PhenomenonKind.Recovered;
                }

                return PhenomenonKind.Unknown;
            }
        }

        /// <summary>
        /// Stack名取得プロパティ。
        /// </summary>
        public string StackName
        {
            get
            {
                ImpLogInformation log = this.GetImpLogInformation();
                if (log == null)
                {
                    return string.Empty;
                }

                // A stack ID with no matching stack gives an empty string from GetStackName, the
                // same result as a missing log record, so callers cannot tell the two cases apart.
                return this.GetStackName(log.Stack);
            }
        }

        /// <summary>
        /// Speaker名取得プロパティ。
        /// </summary>
        public string SpeakerName
        {
            get
            {
                ImpLogInformation log = this.GetImpLogInformation();
                if (log == null)
                {
                    return string.Empty;
                }

                return this.GetSpeakerName(log.Speaker);
            }
        }

        #endregion Public properties

        #region Constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="id">ID。</param>
        public ImpedimentEntity(ulong id)
        {
            this.ID = id;
        }

        #endregion Constructor

        #region Public method

        /// <summary>
        /// ImpedimentManagerを返す。
        /// </summary>
        /// <returns>ImpedimentManager</returns>
        public ImpedimentManager GetImpedimentManager()
        {
            // Resolved again through the singleton on every call, so a replaced log manager is
            // picked up without touching this entity.
            return MainControlProcessor.GetInstance().ImpedimentProcessorInterface.Logs;
        }

        /// <summary>
        /// ImpLogInformationを返す。
        /// </summary>
        /// <returns>ImpLogInformation</returns>
        public ImpLogInformation GetImpLogInformation()
        {
            ImpedimentManager manager = this.GetImpedimentManager();
            if (manager == null)
            {
                return null;
            }

            // The search key is the current ID, so assigning a new ID makes every property read a
            // different record.
            return manager.FindImpLog(this.ID);
        }

        #endregion Public method
    }
}

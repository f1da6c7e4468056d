/*
 * Wraps one log record identified by ID and looks it up again on every property read through the
 * main control processor's log manager. Each getter calls GetLogInformation and converts raw
 * record fields into a date, a filter ID, names or a user level. When the record cannot be
 * resolved, each getter returns a neutral fallback. The entity stores only the ID, so its values
 * follow the log manager's current contents.
 */
namespace MELDARIA.ALControlLib.Entities
{
    public sealed class LogEntity : LogEntityBase
    {
        public ulong ID { get; set; }
        /// <summary>
        /// Converts the raw ulong _date through the common utility; a missing record gives
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime Date
        {
            get
            {
                var log_info = GetLogInformation();
                if (log_info == null)
                {
                    return System.DateTime.MinValue;
                }

                return MELDARIA.ALControlLib.Common.UtilityProcessor.ConvertUlong2DateTime(log_info._date);
            }
        }
        /// <summary>
        /// Operation codes 1 through 13 map one-to-one onto the filter IDs in the order listed.
        /// Code 0, any code above 13, and a missing record all give Unkown.
        /// </summary>
        public LogFilterID LogID
        {
            get
            {
                var log_info = GetLogInformation();
                if (log_info == null)
                {
                    return LogFilterID.Unkown;
                }

                switch (log_info._operation)
                {
                    case 1:
                        return LogFilterID.LoadProject;

                    case 2:
                        return LogFilterID.SaveProject;

                    case 3:
                        return LogFilterID.ChangeSystemPreset;

                    case 4:
                        return LogFilterID.LoadPreset;

                    case 5:
                        return LogFilterID.SavePreset;

                    case 6:
                        return LogFilterID.SyncronousPreset;

                    case 7:
                        return LogFilterID.AddStack;

                    case 8:
                        return LogFilterID.RemoveStack;

                    case 9:
                        return LogFilterID.ModifyStack;

                    case 10:
                        return LogFilterID.MoveStack;

                    case 11:
                        return LogFilterID.Connected;

                    case 12:
                        return LogFilterID.Unconnected;

                    case 13:
                        return LogFilterID.SyncronousPresetToPc;

                    default:
                        return LogFilterID.Unkown;
                }
            }
        }
        /// <summary>
        /// Resolves the stack name from the record's _stack value through the base-class helper;
        /// empty string when the record is missing.
        /// </summary>
        public string StackName
        {
            get
            {
                var log_info = GetLogInformation();
                if (log_info == null)
                {
                    return string.Empty;
                }

                return GetStackName(log_info._stack);
            }
        }
        /// <summary>
        /// Resolves the speaker name from the record's _speaker value; empty string when the record
        /// is missing.
        /// </summary>
        public string SpeakerName
        {
            get
            {
                var log_info = GetLogInformation();
                if (log_info == null)
                {
                    return string.Empty;
                }

                return GetSpeakerName(log_info._speaker);
            }
        }
        /// <summary>
        /// Only a stored value of 255 means Administrator. Zero, every other value, and a missing
        /// record all map to Operator.
        /// </summary>
        public UserLevelType UserLevel
        {
            get
            {
                var log_info = GetLogInformation();
                if (log_info == null)
                {
                    return UserLevelType.Operator;
                }

                switch (log_info._user)
                {
                    case 0:
                        return UserLevelType.Operator;
                    case 255:
                        return UserLevelType.Administrator;
                    default:
                        return UserLevelType.Operator;
                }
            }
        }


        public LogEntity(ulong id)
        {
            ID = id;
        }

        public MELDARIA.ALControlLib.LogProcessorSection.LogManager GetLogManager()
        {
            return MainControlProcessorSection.MainControlProcessor.GetInstance().LogProcessorInterface.Logs;
        }

        /// <summary>
        /// Returns null when there is no log manager; otherwise returns whatever FindLog gives for
        /// this ID, and the getters treat null as a missing record.
        /// </summary>
        public MELDARIA.ALControlLib.LogProcessorSection.LogInformation GetLogInformation()
        {
            MELDARIA.ALControlLib.LogProcessorSection.LogManager log_manager = GetLogManager();
            if (log_manager == null)
            {
                return null;
            }

            return log_manager.FindLog(ID);
        }
    }
}

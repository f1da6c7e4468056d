/*
 * Exposes one speaker driver's live status as properties of a control entity: output level,
 * compressor/limiter and limiter states, hold flags and mute. Each property fetches the current
 * SpeakerUnitInformation through the inherited GetSpeakerUnitInformation and reads or writes its
 * status arrays. The driver slot used for indexing is Attribute1, which the constructor sets from
 * its index. OutputLevel relies on StatusIndex to map that slot to a level-status entry. Setters
 * change the shared status object in place and then raise change notification, and IsMute also
 * issues a mute request for the owning speaker.
 */
using System;
using System.Linq.Expressions;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    #region StatusSingle Entity

    /// <summary>
    /// Status Single entity
    /// </summary>
    [Serializable]
    public sealed class StatusSingleEntity : ControlEntityBase
    {
        #region Status Single Properties
        #region Basic
        /// <summary>
        /// Get or set ID
        /// </summary>
        public UInt16 ID
        {
            get;
            set;
        }
        #endregion

        #region Level
        /// <summary>
        /// Returns the level meter floor from the application entity when StatusIndex is -1. That
        /// happens for a slot of 8 or higher or when speaker information is missing. Otherwise it
        /// reads the arithmetic level of the matched level-status entry, fetching speaker
        /// information a second time after StatusIndex already fetched it once.
        /// </summary>
        public Double OutputLevel
        {
            get
            {
                #region Local Variable
                int statusIndex = this.StatusIndex;
                #endregion

                #region Process
                if (statusIndex == -1)
                {
                    return MainControlProcessor.GetInstance().Interface.GetApplicationEntity().LevelMeterMin;
                }
                else
                {
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();

                    // Only -1 is screened above, so any other value returned by GetIndex is used
                    // directly as a position in the Status array.
                    return suInfo.LevelStatus.Status[statusIndex]._level._arithmetricValue;
                }
                #endregion
            }
        }
        #endregion

        #region Impediment
        /// <summary>
        /// Maps the driver slot to a position in LevelStatus.Status, or gives -1 when no lookup is
        /// possible.
        /// </summary>
        internal int StatusIndex
        {
            get
            {
                #region Empty
                // Only slots 0 to 7 are looked up, so an Attribute1 of 8 or more yields -1 without
                // touching speaker information at all.
                if (this.Attribute1 >= 8) return -1;
                #endregion

                #region Local Processor
                SpeakerUnitInformation suInfo =
                    this.GetSpeakerUnitInformation();

                if (suInfo == null) return -1;

                // The lookup key is one-based: an Attribute1 of 0 searches for item 1, and an
                // Attribute1 of 3 searches for item 4.
                return suInfo.LevelStatus.GetIndex(StatusItem.ImpedimentItem,
                    (Byte)(this.Attribute1 + 1));

                #endregion
            }
        }
        #endregion

        #region Comp/Limiter
        /// <summary>
        /// Reads band 0 of the compressor/limiter read status. It returns false when speaker
        /// information is missing or when any exception is raised while reading, and it writes that
        /// exception's stack trace to debug output.
        /// </summary>
        public Boolean IsLFCompLimiter
        {
            get
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return false;
                    return suInfo.CompRdStatus.IsBandCompLimiter[0];
                    #endregion
                }
                catch(Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);                   
                    #endregion
                }
                return false;
            }
        }

        /// <summary>
        /// Hold flag for band 0. The setter writes into the shared CompRdStatus array in place.
        /// Notification is raised after the try block, so it fires even when speaker information is
        /// null or the write throws.
        /// </summary>
        public Boolean IsLFCompLimiterHold
        {
            get
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return false;
                    return suInfo.CompRdStatus.IsBandCompLimiterHold[0];
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                return false;
            }
            set
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return;

                    suInfo.CompRdStatus.IsBandCompLimiterHold[0]
                        = value;
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                #region Raise Property Changed
                this.BeginRaisePropertyChanged(() => this.IsLFCompLimiterHold);
                #endregion
            }
        }

        /// <summary>
        /// Same lookup and fallbacks as IsLFCompLimiter, but it reads band index 1.
        /// </summary>
        public Boolean IsHFCompLimiter
        {
            get
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return false;
                    return suInfo.CompRdStatus.IsBandCompLimiter[1];
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                return false;
            }
        }

        /// <summary>
        /// Band 1 counterpart of IsLFCompLimiterHold, with the same in-place write followed by
        /// notification.
        /// </summary>
        public Boolean IsHFCompLimiterHold
        {
            get
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return false;
                    return suInfo.CompRdStatus.IsBandCompLimiterHold[1];
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                return false;
            }
            set
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return;

                    suInfo.CompRdStatus.IsBandCompLimiterHold[1]
                        = value;
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                #region Raise Property Changed
                this.BeginRaisePropertyChanged(() => this.IsHFCompLimiterHold);
                #endregion
            }
        }

        /// <summary>
        /// Unlike the band properties, the limiter arrays are indexed per driver by Attribute1. A
        /// slot that makes the indexer throw is caught and reads as false.
        /// </summary>
        public Boolean IsLimiter
        {
            get
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return false;
                    return suInfo.CompRdStatus.IsLimiter[this.Attribute1];
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                return false;
            }
        }

        /// <summary>
        /// Per-driver hold flag indexed by Attribute1. The setter follows the same in-place write
        /// and unconditional notification as the band hold flags.
        /// </summary>
        public Boolean IsLimiterHold
        {
            get
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return false;
                    return suInfo.CompRdStatus.IsLimiterHold[this.Attribute1];
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                return false;
            }
            set
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return;

                    suInfo.CompRdStatus.IsLimiterHold[this.Attribute1]
                        = value;
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                #region Raise Property Changed
                this.BeginRaisePropertyChanged(() => this.IsLimiterHold);
                #endregion
            }
        }
        #endregion

        #region SpeakerData

        /// <summary>
        /// Mute is kept as one byte per driver, and any nonzero byte reads as muted.
        /// </summary>
        public Boolean IsMute
        {
            get
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return false;
                    return suInfo.MuteStatus.MuteDriversStatus[this.Attribute1] != 0 ? true : false;
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                return false;
            }
            set
            {
                try
                {
                    #region Process
                    SpeakerUnitInformation suInfo =
                        this.GetSpeakerUnitInformation();
                    if (suInfo == null) return;

                    // Stores 1 for muted and 0 for unmuted, so a value written here reads back as
                    // the same boolean through the getter.
                    suInfo.MuteStatus.MuteDriversStatus[this.Attribute1]
                        = (Byte)(value == true ? 1 : 0);
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Debug Code
                    System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    #endregion
                }
                #region Raise Property Changed
                this.BeginRaisePropertyChanged(() => this.IsMute);
                // RequestByMuteUnit is called for the whole owning speaker after the local change
                // and notification. It runs even when the local write was skipped because speaker
                // information was null, or when the write failed.
                MainControlProcessor.GetInstance().Interface.RequestByMuteUnit(
                    this.Speaker);
                #endregion
            }
        }

        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Entity without a stack; the index doubles as the driver number, as in the other
        /// constructor.
        /// </summary>
        public StatusSingleEntity(SpeakerEntity speaker, int index)
            : base((StackEntity)null, speaker, ControlType.SingleStatus, index)
        {
            // The cast to Byte keeps only the low eight bits, so an index of 260 becomes slot 4.
            // The null stack is cast to StackEntity so the call binds to the base constructor that
            // takes a StackEntity.
            this.Attribute1 = (Byte)index;
        }

        /// <summary>
        /// Same as the stackless constructor except that the stack is passed to the base. The index
        /// serves both as the base index and as the driver slot.
        /// </summary>
        public StatusSingleEntity(StackEntity stack, SpeakerEntity speaker, int index)
            : base(stack, speaker, ControlType.SingleStatus, index)
        {
            this.Attribute1 = (Byte)index;
        }
        #endregion
    }
    #endregion
}

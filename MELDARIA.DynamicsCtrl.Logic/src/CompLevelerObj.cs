/*
 * Binds one compressor/leveler entity of a speaker to bindable properties, picking the HF, LF or
 * plain entity by control type. Compressor settings read through to the entity. Setters clamp the
 * value, either to limits from the application entity or to the index range of a label table. They
 * write and send a control request only when the stored value differs. Change notifications come
 * back from the entity through OnPropertyChanged, which re-raises each value together with its
 * text. Leveler settings live only in this object and raise notifications directly. Peak, RMS and
 * reduction readings are pushed into CompRDStatusNewObj, with floor values while the speaker is
 * offline.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using CommonLibLINQ = MELDARIA.CommonLib.Linq.LinqUtility;
using MELDARIA.D2K.Data;
using MELDARIA.DynamicsCtrl.Logic.Properties;
using MELDARIA.WpfLib.Linq;
using System.Windows;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.DynamicsCtrl.Logic
{
    public class CompLevelerObj : ALControlBase
    {
        #region "Field and Properties"
        public SpeakerEntity SpeakerEntity
        {
            get
            {
                return _speaker;
            }
        }
        private SpeakerEntity _speaker;
        public CompLevelerEntity CompLevelerEntity
        {
            get
            {
                return _entity;
            }
        }
        private CompLevelerEntity _entity;

        /// <summary>
        /// Leveler values are kept only here; no setter writes them to the entity or sends a
        /// control request.
        /// </summary>
        private int _levelerTargetLevel;
        private int _levelerMaxGain;
        private int _levelerAttack;
        private int _levelerRelease;

        /// <summary>
        /// Clamp bounds for LevelerTargetLevel.
        /// </summary>
        public const int MAX_TARGET_LEVEL = 10;
        public const int MIN_TARGET_LEVEL = -20;

        /// <summary>
        /// Clamp bounds for LevelerMaxGain.
        /// </summary>
        public const int MAX_LEVELER_GAIN = 20;
        public const int MIN_LEVELER_GAIN = 0;


        public override sealed string Name
        {
            get
            {
                // The name always comes from the speaker, and the setter ignores assignments, so
                // there is no separate name to store.
                return _speaker == null ? null : _speaker.Name;
            }
            protected set
            {
                //Do nothing
            }
        }
        public CompRDStatusNewObj CompRDStatusNewObj { get; private set; }

        public bool IsEnabled
        {
            get
            {
                return true;

            }
        }
        public CompLevelerTypeNo TypeNo
        {
            get
            {
                // With no entity, Peak is reported as the default.
                if(_entity == null)
                {
                    return CompLevelerTypeNo.Peak;
                }
                return (CompLevelerTypeNo)_entity.TypeNo;
            }
            set
            {
                // The setter raises no notification itself; TypeNo and TypeNoText are re-raised by
                // OnPropertyChanged when the entity reports the change, and by
                // OnNotifyDataChanged.
                if (_entity == null) return;

                if (_entity.TypeNo != (int)value)
                {
                    _entity.TypeNo = (int)value;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }
            }
        }
        public string TypeNoText
        {
            get
            {
                return TypeNo.ToString();
            }
        }


        public double Freq
        {
            get
            {
                // The entity stores frequency as an integer scaled by 10000, e.g. 10000000 reads
                // as 1000.0; with no entity the application minimum is shown.
                return _entity == null ? MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompFrequencyMin : Convert.ToDouble(_entity.Frequency)/10000;
            }
            set
            {
                double freq = value;
                var appEntity = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();
                // The value is clamped to the application's limits before scaling, e.g. 1234.56
                // becomes 12345600. Convert.ToInt32 rounds to the nearest integer, with halves
                // going to the even one.
                freq = Math.Max(freq, appEntity.CompFrequencyMin);
                freq = Math.Min(freq, appEntity.CompFrequencyMax);
                int tmpFreqInt = Convert.ToInt32(freq * 10000);
                if (_entity != null&&_entity.Frequency != tmpFreqInt)
                {
                    _entity.Frequency = tmpFreqInt;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }
            }
        }

        public string FreqText
        {
            get
            {
                return EQPointObj.GetFreqText(Freq);
            }
        }

        public Visibility VisibilityBandCOMP
        {
            get
            {
                 if(_entity == null) 
                     return Visibility.Collapsed;

                 // Visible for any band kind (anything other than Comp); VisibilityCOMP is the
                 // exact complement, and both collapse when there is no entity.
                 return _entity.ControlTypeKind != ControlEntityBase.ControlType.Comp ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility VisibilityCOMP
        {
            get
            {
                if (_entity == null)
                    return Visibility.Collapsed;

                return _entity.ControlTypeKind == ControlEntityBase.ControlType.Comp ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        public string TypeBandCompText
        {
            get
            {
                if (_entity == null) return string.Empty;

                // Any kind other than HFComp is labelled as LF, including Comp.
                return _entity.ControlTypeKind == ControlEntityBase.ControlType.HFComp
                    ? ControlEntityBase.ControlType.HFComp.ToString() : ControlEntityBase.ControlType.LFComp.ToString();

            }
        }

        #region "Compressor"
        public int CompThresh
        {
            get
            {
                return _entity == null ? 0: _entity.CompThreshold;
            }
            set
            {
                // Limits are read from the application entity on every set; a value below the
                // minimum becomes the minimum and one above the maximum becomes the maximum.
                int minThresh = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompThreshMin;
                int maxThresh = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompThreshMax;
                if (value < minThresh) value = minThresh;
                else if (value > maxThresh)value = maxThresh;

                if(_entity != null&& _entity.CompThreshold != value)
                {
                    _entity.CompThreshold = value;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }
            }
        } 

        public string CompThreshText
        {
            get
            {
                return string.Format("{0}", CompThresh);
            }
        }
        /// <summary>
        /// The value is an index into tbRatio, so the setter clamps it to 0..16, e.g. 20 becomes 16
        /// ("Inf.:1").
        /// </summary>
        public int CompRatio
        {
            get
            {
                return _entity == null ? 0 : _entity.CompRatio;
            }
            set
            {
                if (value < 0) value = 0;
                else if (value >= tbRatio.Length) value = tbRatio.Length - 1;

                if (_entity != null && _entity.CompRatio != value)
                {
                    _entity.CompRatio = value;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }
            }
        }

        public string CompRatioText
        {
            get
            {
                // The index is taken from the entity as stored.
                return tbRatio[CompRatio];
            }
        } 

        /// <summary>
        /// Index into tbKneeType, clamped to 0..2.
        /// </summary>
        public int CompKneeType
        {
            get
            {
                return _entity == null ? 0 : _entity.CompKneeType;
            }
            set
            {
                if (value < 0) value = 0;
                else if (value >= tbKneeType.Length) value = tbKneeType.Length - 1;

                if (_entity != null && _entity.CompKneeType != value)
                {
                    _entity.CompKneeType = value;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }
            }
        }

        public string CompKneeTypeText
        {
            get
            {
                return tbKneeType[CompKneeType];
            }
        }

        /// <summary>
        /// Index into tbCompAttack, clamped to 0..24.
        /// </summary>
        public int CompAttack
        {
            get
            {
                return _entity == null ? 0 : _entity.CompAttack;
            }
            set
            {
                if (value < 0) value = 0;
                else if (value >= tbCompAttack.Length) value = tbCompAttack.Length - 1;

                if (_entity != null && _entity.CompAttack != value)
                {
                    _entity.CompAttack = value;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }

            }
        }

        public string CompAttackText
        {
            get
            {
                return tbCompAttack[CompAttack];
            }
        }

        /// <summary>
        /// Index into tbCompRelease, clamped to 0..15.
        /// </summary>
        public int CompRelease
        {
            get
            {
                return _entity == null ? 0 : _entity.CompRelease;
            }
            set
            {
                if (value < 0) value = 0;
                else if (value >= tbCompRelease.Length) value = tbCompRelease.Length - 1;

                if (_entity != null && _entity.CompRelease != value)
                {
                    _entity.CompRelease = value;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }

            }
        }
        public string CompReleaseText
        {
            get
            {
                return tbCompRelease[CompRelease];
            }
        } 
     

        public int CompGain
        {
            get
            {
                return _entity == null ? 0 : _entity.CompGain;
            }
            set
            {
                // Bounds come from the application entity, as for CompThresh.
                var minCompGain = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompGainMin;
                var maxCompGain = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompGainMax;
                if (value < minCompGain)
                    value = minCompGain;
                else if (value > maxCompGain)
                    value = maxCompGain;

                if (_entity != null && _entity.CompGain != value)
                {
                    _entity.CompGain = value;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }

            }
        }

        public string CompGainText
        {
            get
            {
                // Because the setter clamps to the minimum, a gain at the minimum shows as minus
                // the localized infinity text instead of a number.
                if (CompGain <= MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompGainMin)
                {
                    return string.Format("-{0}", Resources.IDS_INFINITY);
                }
                else
                {
                    return string.Format("{0}", CompGain);
                }
            }
        }


        #endregion
        #region "Leveler"

        public int LevelerTargetLevel
        {
            get
            {
                return _levelerTargetLevel;
            }
            set
            {
                // Clamped to -20..10, e.g. 15 becomes 10; both notifications are raised on every
                // set, even if the value is unchanged.
                if (value < MIN_TARGET_LEVEL)
                    value = MIN_TARGET_LEVEL;
                else if(value > MAX_TARGET_LEVEL)
                    value = MAX_TARGET_LEVEL;

                _levelerTargetLevel = value;
                RaisePropertyChanged(() => LevelerTargetLevel);
                RaisePropertyChanged(() => LevelerTargetLevelText);
            }
        }
        public string LevelerTargetLevelText
        {
            get
            {
                return string.Format("{0}", LevelerTargetLevel);
            }
        }

        public int LevelerMaxGain
        {
            get
            {
                return _levelerMaxGain;
            }
            set
            {
                // Clamped to 0..20, e.g. -3 becomes 0.
                if (value < MIN_LEVELER_GAIN)
                    value = MIN_LEVELER_GAIN;
                else if (value > MAX_LEVELER_GAIN)
                    value = MAX_LEVELER_GAIN;

                _levelerMaxGain = value;
                RaisePropertyChanged(() => LevelerMaxGain);
                RaisePropertyChanged(() => LevelerMaxGainText);
            }
        }
        public string LevelerMaxGainText
        {
            get
            {
                return string.Format("{0}", LevelerMaxGain);
            }
        }
        public int LevelerAttack
        {
            get
            {
                return _levelerAttack;
            }
            set
            {
                // Index into tbLevelerAttack, clamped to 0..20.
                if (value < 0) value = 0;
                else if (value >= tbLevelerAttack.Length) value = tbLevelerAttack.Length - 1;
                _levelerAttack = value;
                RaisePropertyChanged(() => LevelerAttack);
                RaisePropertyChanged(() => LevelerAttackText);
            }

        }
        public string LevelerAttackText
        {
            get
            {
                return tbLevelerAttack[LevelerAttack];
            }
        }
        public int LevelerRelease
        {
            get
            {
                return _levelerRelease;
            }
            set
            {
                // Index into tbLevelerRelease, clamped to 0..12.
                if (value < 0) value = 0;
                else if (value >= tbLevelerRelease.Length) value = tbLevelerRelease.Length - 1;
                _levelerRelease = value;
                RaisePropertyChanged(() => LevelerRelease);
                RaisePropertyChanged(() => LevelerReleaseText);
            }
        }

        public string LevelerReleaseText
        {
            get
            {
                return tbLevelerRelease[LevelerRelease];
            }
        }

        public bool IsBoxOn
        {
            get
            {
                // Reports false when there is no entity; the setter then does nothing.
                return _entity != null && _entity.IsBoxOn;
            }
            set
            {
                if (_entity != null && _entity.IsBoxOn != value)
                {
                    _entity.IsBoxOn = value;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }
            }
        }
        public string BoxOnOffText
        {
            get
            {
                return IsBoxOn ? "On" : "Off";
            }
        }
#endregion

        /// <summary>
        /// Label tables indexed by the matching integer properties; each setter clamps to its
        /// table's length so the Text getters stay in range.
        /// </summary>
        public static readonly string[] tbRatio = new string[] { "1:1", "1.1:1", "1.2:1", "1.3:1", "1.5:1", "1.7:1", "2:1", "2.3:1", "2.6:1", "3:1", "4:1", "7:1", "8:1", "10:1", "12:1", "20:1", "Inf.:1" };
        public static readonly string[] tbKneeType = new string[] { "Hard", "Soft1", "Soft2" };
        public static readonly string[] tbCompAttack = new string[] { "0.2","0.5", "0.7", "1.0", "1.5", "2.0", "3.0", "5.0", 
            "7.0","10","20","50","70","100","120","150","200","250","300","500","700","1000","2000","3000","5000" };
        public static readonly string[] tbCompRelease = new string[] {"10", "20", "50", "70", "100", "120", "150", "200", 
            "250","300","500","700","1000","2000","3000","5000" };

        public static readonly string[] tbLevelerAttack = new string[] {"10", "20", "50", "70", "100", "120", "150","200", 
            "250","300","500","700","1000","1200","1500","2000","2500","3000","5000","7000","10000"
         };
        public static readonly string[] tbLevelerRelease = new string[] {"100","200", "500", "700","1000","1200","1500",
            "2000","2500","3000","5000","7000","10000"  };

        /// <summary>
        /// Parallels tbRatio index for index, each entry being the reciprocal of the ratio: index 6
        /// "2:1" gives 0.5, and the last entry "Inf.:1" gives 0.
        /// </summary>
        public static readonly double[] tbRatioValue = new double[] { 1, 0.9090909090909091, 0.8333333333333334, 0.7692307692307692, 
            0.6666666666666666, 0.5882352941176471, 0.5, 0.4347826086956522, 0.3846153846153846,
            0.3333333333333333, 0.25, 0.14285714285714285, 0.125, 0.1, 0.08333333333333333, 0.05, 0 };

        /// <summary>
        /// Values line up with the integer TypeNo stored on the entity.
        /// </summary>
        public enum CompLevelerTypeNo
        {
            Peak = 0,
            RMS,
            PeakRMS
        }
        #endregion

        /// <summary>
        /// Only the type and box on/off pairs are re-raised here; other properties rely on the
        /// per-property path in OnPropertyChanged.
        /// </summary>
        public override void OnNotifyDataChanged(object state)
        {
            RaisePropertyChanged(() => TypeNo);
            RaisePropertyChanged(() => TypeNoText);
            RaisePropertyChanged(() => IsBoxOn);
            RaisePropertyChanged(() => BoxOnOffText);
        }

        #region "Update Level Meter"

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Entity property names are resolved from expressions, so each branch maps one entity
            // member to its value and text pair.
            if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.TypeNo))
            {
                RaisePropertyChanged(() => TypeNo);
                RaisePropertyChanged(() => TypeNoText);
            }
            else if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.Frequency))
            {
                RaisePropertyChanged(() => Freq);
                RaisePropertyChanged(()=>FreqText);
            }

            else if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.CompThreshold))
            {
                RaisePropertyChanged(() => CompThresh);
                RaisePropertyChanged(() => CompThreshText);
            }
            else if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.CompRatio))
            {
                RaisePropertyChanged(() => CompRatio);
                RaisePropertyChanged(() => CompRatioText);
            }
            else if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.CompKneeType))
            {
                RaisePropertyChanged(() => CompKneeType);
                RaisePropertyChanged(() => CompKneeTypeText);
            }
            else if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.CompAttack))
            {
                RaisePropertyChanged(() => CompAttack);
                RaisePropertyChanged(() => CompAttackText);
            }
            else if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.CompRelease))
            {
                RaisePropertyChanged(() => CompRelease);
                RaisePropertyChanged(() => CompReleaseText);
            }
            else if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.CompGain))
            {
                RaisePropertyChanged(() => CompGain);
                RaisePropertyChanged(() => CompGainText);
            }
            else if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.IsBoxOn))
            {
                RaisePropertyChanged(() => IsBoxOn);
                RaisePropertyChanged(() => BoxOnOffText);
            }

            // This check sits outside the else-if chain; a change to peak, RMS or reduction
            // refreshes the meters.
            if (e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.PeakLevel) ||
                e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.RmsLevel) ||
                e.PropertyName == CommonLibLINQ.GetMemberName(() => _entity.Reduction))
            {
                UpdateLevelMeters();
            }

        }
        

        public CompLevelerObj(SpeakerEntity speaker, ControlEntityBase.ControlType compKind)
        {
            // The speaker is stored before the null check so Name still works. With a null
            // speaker, no entity is bound and CompRDStatusNewObj stays null.
            this._speaker = speaker;
            if (speaker == null) return;

            switch (compKind)
            {
                case ControlEntityBase.ControlType.HFComp:
                    _entity = speaker.HfCompLevelerEntity; break;
                case ControlEntityBase.ControlType.LFComp:
                    _entity = speaker.LfCompLevelerEntity; break;
                default:
                    // Any kind other than HFComp or LFComp, including Comp, uses the speaker's
                    // plain comp entity.
                    _entity = speaker.CompLevelerEntity; break;
            }
            // Unbound again in DisposeManagedResource.
            _entity.BindNotifyChanged(this, OnPropertyChanged);
            // Must exist before UpdateLevelMeters, which calls Update on it.
            this.CompRDStatusNewObj = new CompRDStatusNewObj(this);

            UpdateLevelMeters();
        }

        private void UpdateLevelMeters()
        {
            // The speaker's online flag is read only when an entity exists. Offline, or with no
            // entity, the meters receive the application's minimum meter threshold for peak and
            // RMS and 0 for reduction.
            if (_entity != null && _speaker.IsOnline)
            {
                var currentPeakLevel = _entity.PeakLevel;
                var currentRmsLevel = _entity.RmsLevel;
                var currentReduction = _entity.Reduction;
                this.CompRDStatusNewObj.Update(currentPeakLevel, currentRmsLevel, currentReduction);
            }
            else
            {
                var applicationEntity = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();
                var currentPeakLevel = applicationEntity.CompMeterThresholdMin;
                var currentRmsLevel = applicationEntity.CompMeterThresholdMin;
                var currentReduction = 0;
                this.CompRDStatusNewObj.Update(currentPeakLevel,currentRmsLevel,currentReduction);
            }
        }
        /// <summary>
        /// BandCompLevelerObj forwards online-status changes here to refresh the meters.
        /// </summary>
        public void NotifyOnlineStatus()
        {
            UpdateLevelMeters();
        }
        protected override sealed void DisposeManagedResource()
        {
            try
            {
                if (CompRDStatusNewObj != null)
                {
                    CompRDStatusNewObj = null;
                }

                if (_entity != null)
                {
                    // Unbinding stops the entity from calling back into this object after
                    // disposal.
                    _entity.UnBindNotifyChanged(this, OnPropertyChanged);
                    _entity = null;
                }
                if (_speaker != null)
                {
                    _speaker = null;
                }

            }
            finally
            {
                // The finally block makes base disposal run even if unbinding throws.
                base.DisposeManagedResource();
            }
        }
        #endregion

        public override sealed void ClearData()
        {
            if(_entity!=null)
            {
                // The entity is reset to defaults and then sent as a control request; without an
                // entity nothing happens.
                _entity.SetDefault();
                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        public override object SerializeData()
        {
            // Returns the single-band comp section, while BandCompLevelerObj copies the band-comp
            // section.
            return _entity.GetSpkInformation().SpkConfigure.SpkCompConfigure;
        }
        public override bool PasteData(object data)
        {
            var convertItem = data as ALControlLib.ProjectParameterSection.SpkCompConfigure;
            if (convertItem == null) return false;

            // The control request is sent even when Copy reports no change.
            bool isChanged= _entity.Copy(convertItem);
            MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            return isChanged;
        }
    }
}

/*
 * Exposes one channel's automix gate and ducker settings, taken from a stack's automix entity, as
 * bindable properties. Each numeric setter first clamps the value, either to limits read from the
 * application entity or to the index range of tbGateDucker. If the value changed, the setter
 * writes it to the entity and passes the entity to RequestByControl. The entity's change events,
 * bound in the constructor and unbound on dispose, are routed through OnPropertyChanged. That
 * handler re-raises each setting together with its text form, or refreshes the GateStatus meter
 * when a level field changes. ClearData, SerializeData and PasteData reset the channel's
 * configuration, copy it out and copy it back in.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Livet;

using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.DynamicsCtrl.Logic.Properties;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Linq;
using System.Windows;

using MELDARIA.D2K.Data;

namespace MELDARIA.DynamicsCtrl.Logic
{
    public class AutomixObj : MELDARIA.D2K.Data.ALControlBase
    {
        /// <summary>
        /// Read only by UpdateLevelMeters, which uses its MainSpeaker online state to decide
        /// whether meters show live levels.
        /// </summary>
        private StackEntity _stack = null;
        /// <summary>
        /// The channel's automix entity. It stays null when the constructor gets a null stack, and
        /// the getters then fall back to minimum or zero values while the setters do nothing.
        /// </summary>
        private AutomixEntity _entity = null;
        /// <summary>
        /// The channel value is cast to int and used as an index into AutomixInEntities, so the
        /// enum's numeric values must line up with that list's order. Name is set to the enum
        /// member's name. A null stack returns before any of this, leaving Name unset and no change
        /// handler bound.
        /// </summary>
        public AutomixObj(StackEntity stack, ControlEntityBase.ChannelInput channel)
        {
            if (null == stack)
                return;

            _stack = stack;

            _entity = stack.AutomixInEntities[(int)channel];
            this.Name = System.Enum.GetName(channel.GetType(), channel);

            // Notify for property changed
            _entity.BindNotifyChanged(this, OnPropertyChanged);
        }

        /// <summary>
        /// Looked up through the MainControlProcessor singleton on every access rather than cached.
        /// It supplies the min and max limits and the meter floor used throughout.
        /// </summary>
        private ApplicationEntity AppEntity { get { return MainControlProcessor.GetInstance().Interface.GetApplicationEntity(); } }

        #region IsEnabled Property
        public bool IsEnabled
        {
            // Always true; nothing in this class disables the control.
            get { return true; }
        }
        #endregion IsEnabled Property

        #region GateThresh Property
        /// <summary>
        /// Range comes from GateThreshMin..GateThreshMax. The setter raises no notification itself;
        /// views refresh through OnPropertyChanged or OnNotifyDataChanged.
        /// </summary>
        public int GateThresh
        {
            get
            {
                return null == _entity ? AppEntity.GateThreshMin : _entity.GateThresh;
            }
            set
            {
                // Clamps into range before the equality check, so a value past the limit that
                // equals the stored limit sends nothing. For example, anything above GateThreshMax
                // is stored as GateThreshMax.
                value = Math.Max(AppEntity.GateThreshMin, Math.Min(AppEntity.GateThreshMax, value));

                // Skipping unchanged values keeps repeated writes from sending redundant requests
                // to the processor.
                if (null == _entity || _entity.GateThresh == value)
                    return;

                _entity.GateThresh = value;

                // Sends the whole entity, not just the changed field.
                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion GateThresh Property

        #region GateThreshText Property
        public string GateThreshText
        {
            get { return string.Format("{0}", GateThresh); }
        }
        #endregion GateThreshText Property

        #region GateHysteresis Property
        /// <summary>
        /// Same clamp, compare, write and request pattern as GateThresh, with limits
        /// GateHysteresisMin..GateHysteresisMax.
        /// </summary>
        public int GateHysteresis
        {
            get
            {
                return null == _entity ? AppEntity.GateHysteresisMin : _entity.GateHysteresis;
            }
            set
            {
                value = Math.Max(AppEntity.GateHysteresisMin, Math.Min(AppEntity.GateHysteresisMax, value));

                if (null == _entity || _entity.GateHysteresis == value)
                    return;

                _entity.GateHysteresis = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion GateHysteresis Property

        #region GateHysteresisText Property
        public string GateHysteresisText
        {
            get { return string.Format("{0}", GateHysteresis); }
        }
        #endregion GateHysteresisText Property

        #region GateDepth Property
        /// <summary>
        /// Limits are GateDepthMin..GateDepthMax. The minimum has a special text form in
        /// GateDepthText.
        /// </summary>
        public int GateDepth
        {
            get
            {
                return null == _entity ? AppEntity.GateDepthMin : _entity.GateDepth;
            }
            set
            {
                value = Math.Max(AppEntity.GateDepthMin, Math.Min(AppEntity.GateDepthMax, value));

                if (null == _entity || _entity.GateDepth == value)
                    return;

                _entity.GateDepth = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion GateDepth Property

        #region GateDepthText Property
        public string GateDepthText
        {
            get
            {
                // A depth at or below GateDepthMin is shown as a minus sign followed by the
                // IDS_INFINITY resource string. Any other depth is shown as a plain integer.
                if (GateDepth <= MainControlProcessor.GetInstance().Interface.GetApplicationEntity().GateDepthMin)
                    return string.Format("-{0}", Resources.IDS_INFINITY);

                return string.Format("{0}", GateDepth);
            }
        }
        #endregion GateDepthText Property

        /// <summary>
        /// The timing properties (gate hold, attack and release, and ducker attack and release)
        /// store an index into this 17-entry table, not the table value. Their text properties
        /// return the entry at that index. For example, setting GateHold to 20 stores 16 and shows
        /// "10000", and setting it to -3 stores 0 and shows "10".
        /// </summary>
        public static readonly string[] tbGateDucker = new string[]
        { "10", "20", "50", "70", "100", "120", "150", "200", "250", "300", "500", "700", "1000", "2000", "3000",
            "5000", "10000" };

        #region GateHold Property
        public int GateHold
        {
            get
            {
                // Returns index 0 with no entity, so GateHoldText then shows the first table
                // entry.
                return (null == _entity) ? 0 : _entity.GateHold;
            }
            set
            {
                // Clamps to 0..tbGateDucker.Length-1, which is 0..16, so the text lookup stays in
                // bounds for values set through this property.
                value = Math.Max(0, Math.Min(tbGateDucker.Length - 1, value));

                if (null == _entity || _entity.GateHold == value)
                    return;

                _entity.GateHold = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion GateHold Property

        #region GateHoldText Property
        public string GateHoldText
        {
            // The index is not re-clamped here, so the entity's stored value must lie within 0..16
            // for this lookup to succeed.
            get { return tbGateDucker[GateHold]; }
        }
        #endregion GateHoldText Property

        #region GateAttack Property
        /// <summary>
        /// Index into tbGateDucker, clamped like GateHold.
        /// </summary>
        public int GateAttack
        {
            get
            {
                return (null == _entity) ? 0 : _entity.GateAttack;
            }
            set
            {
                value = Math.Max(0, Math.Min(tbGateDucker.Length - 1, value));

                if (null == _entity || _entity.GateAttack == value)
                    return;

                _entity.GateAttack = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion GateAttack Property

        #region GateAttackText Property
        public string GateAttackText
        {
            get { return tbGateDucker[GateAttack]; }
        }
        #endregion GateAttackText Property

        #region GateRelease Property
        /// <summary>
        /// Index into tbGateDucker, clamped like GateHold.
        /// </summary>
        public int GateRelease
        {
            get
            {
                return (null == _entity) ? 0 : _entity.GateRelease;
            }
            set
            {
                value = Math.Max(0, Math.Min(tbGateDucker.Length - 1, value));

                if (null == _entity || _entity.GateRelease == value)
                    return;

                _entity.GateRelease = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion GateRelease Property

        #region GateReleaseText Property
        public string GateReleaseText
        {
            get { return tbGateDucker[GateRelease]; }
        }
        #endregion GateReleaseText Property

        #region IsGateOn Property
        /// <summary>
        /// No clamping is needed for a bool; only an actual change is written and sent.
        /// </summary>
        public bool IsGateOn
        {
            get
            {
                return (null == _entity) ? false : _entity.IsGateOn;
            }
            set
            {
                if (null == _entity || _entity.IsGateOn == value)
                    return;

                _entity.IsGateOn = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion IsGateOn Property

        #region GateOnOffText Property
        public string GateOnOffText
        {
            get
            {
                if (!IsGateOn)
                    return "Off";
                else
                    return "On";
            }
        }
        #endregion GateOnOffText Property

        #region IsVoiceOn Property
        /// <summary>
        /// Maps to the entity's IsGateVoiceOn field, not a field named IsVoiceOn. OnPropertyChanged
        /// translates that name back to this property.
        /// </summary>
        public bool IsVoiceOn
        {
            get
            {
                return (null == _entity) ? false : _entity.IsGateVoiceOn;
            }
            set
            {
                if (null == _entity || _entity.IsGateVoiceOn == value)
                    return;

                _entity.IsGateVoiceOn = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion IsVoiceOn Property

        #region VoiceOnOffText Property
        public string VoiceOnOffText
        {
            get
            {
                if (!IsVoiceOn)
                    return "Off";
                else
                    return "On";
            }
        }
        #endregion VoiceOnOffText Property

        #region DuckerPriority Property
        /// <summary>
        /// Limits are DuckerPriorityMin..DuckerPriorityMax, and the value is shown as a plain
        /// integer in DuckerPriorityText.
        /// </summary>
        public int DuckerPriority
        {
            get
            {
                return null == _entity ? AppEntity.DuckerPriorityMin : _entity.DuckerPriority;
            }
            set
            {
                value = Math.Max(AppEntity.DuckerPriorityMin, Math.Min(AppEntity.DuckerPriorityMax, value));

                if (null == _entity || _entity.DuckerPriority == value)
                    return;

                _entity.DuckerPriority = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion DuckerPriority Property

        #region DuckerPriorityText Property
        public string DuckerPriorityText
        {
            get { return string.Format("{0}", DuckerPriority); }
        }
        #endregion DuckerPriorityText Property

        #region DuckerDepth Property
        /// <summary>
        /// Limits are DuckerDepthMin..DuckerDepthMax. The minimum is shown as minus infinity in
        /// DuckerDepthText.
        /// </summary>
        public int DuckerDepth
        {
            get
            {
                return null == _entity ? AppEntity.DuckerDepthMin : _entity.DuckerDepth;
            }
            set
            {
                value = Math.Max(AppEntity.DuckerDepthMin, Math.Min(AppEntity.DuckerDepthMax, value));

                if (null == _entity || _entity.DuckerDepth == value)
                    return;

                _entity.DuckerDepth = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion DuckerDepth Property

        #region DuckerDepthText Property
        public string DuckerDepthText
        {
            get
            {
                // Same rule as GateDepthText: at or below DuckerDepthMin, the text becomes a minus
                // sign plus IDS_INFINITY.
                if (DuckerDepth <= MainControlProcessor.GetInstance().Interface.GetApplicationEntity().DuckerDepthMin)
                    return string.Format("-{0}", Resources.IDS_INFINITY);

                return string.Format("{0}", DuckerDepth);
            }
        }
        #endregion DuckerDepthText Property

        #region DuckerAttack Property
        /// <summary>
        /// Index into tbGateDucker, clamped to 0..16 like the gate timings.
        /// </summary>
        public int DuckerAttack
        {
            get
            {
                return (null == _entity) ? 0 : _entity.DuckerAttack;
            }
            set
            {
                value = Math.Max(0, Math.Min(tbGateDucker.Length - 1, value));

                if (null == _entity || _entity.DuckerAttack == value)
                    return;

                _entity.DuckerAttack = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion DuckerAttack Property

        #region DuckerAttackText Property
        public string DuckerAttackText
        {
            get { return tbGateDucker[DuckerAttack]; }
        }
        #endregion DuckerAttackText Property

        #region DuckerRelease Property
        /// <summary>
        /// Index into tbGateDucker, clamped to 0..16 like the gate timings.
        /// </summary>
        public int DuckerRelease
        {
            get
            {
                return (null == _entity) ? 0 : _entity.DuckerRelease;
            }
            set
            {
                value = Math.Max(0, Math.Min(tbGateDucker.Length - 1, value));

                if (null == _entity || _entity.DuckerRelease == value)
                    return;

                _entity.DuckerRelease = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion DuckerRelease Property

        #region DuckerReleaseText Property
        public string DuckerReleaseText
        {
            get { return tbGateDucker[DuckerRelease]; }
        }
        #endregion DuckerReleaseText Property

        #region IsDuckerOn Property
        public bool IsDuckerOn
        {
            get
            {
                return (null == _entity) ? false : _entity.IsDuckerOn;
            }
            set
            {
                if (null == _entity || _entity.IsDuckerOn == value)
                    return;

                _entity.IsDuckerOn = value;

                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }
        #endregion IsDuckerOn Property

        #region DuckerOnOffText Property
        public string DuckerOnOffText
        {
            get
            {
                if (!IsDuckerOn)
                    return "Off";
                else
                    return "On";
            }
        }
        #endregion DuckerOnOffText Property

        /// <summary>
        /// Assigned from outside this class. UpdateLevelMeters calls Update on it without a null
        /// check, so it must be set before level changes arrive or NotifyOnlineStatus is called.
        /// </summary>
        public GateStatusObj GateStatus { get; set; }

        /// <summary>
        /// Of these values, only Gate is tested here, in VisibilityVoice.
        /// </summary>
        public enum AutomixType
        {
            None = 0,
            Gate = 1,
            Ducker = 2,
            GateAll = 3,
        }

        public AutomixType Type { get; set; }

        #region VisibilityVoice Property
        /// <summary>
        /// The voice control is visible only for Gate. None, Ducker and GateAll collapse it.
        /// </summary>
        public System.Windows.Visibility VisibilityVoice
        {
            get
            {
                if (Type == AutomixType.Gate)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        #endregion VisibilityVoice Property

        /// <summary>
        /// Raises every setting and its text form in one pass, for example after a bulk data
        /// change. The level meters are not refreshed here, and state is ignored.
        /// </summary>
        public override void OnNotifyDataChanged(object state)
        {
            RaisePropertyChanged(() => GateThresh);
            RaisePropertyChanged(() => GateThreshText);
            RaisePropertyChanged(() => GateHysteresis);
            RaisePropertyChanged(() => GateHysteresisText);
            RaisePropertyChanged(() => GateDepth);
            RaisePropertyChanged(() => GateDepthText);
            RaisePropertyChanged(() => GateHold);
            RaisePropertyChanged(() => GateHoldText);
            RaisePropertyChanged(() => GateAttack);
            RaisePropertyChanged(() => GateAttackText);
            RaisePropertyChanged(() => GateRelease);
            RaisePropertyChanged(() => GateReleaseText);
            RaisePropertyChanged(() => IsGateOn);
            RaisePropertyChanged(() => GateOnOffText);
            RaisePropertyChanged(() => IsVoiceOn);
            RaisePropertyChanged(() => VoiceOnOffText);

            RaisePropertyChanged(() => DuckerPriority);
            RaisePropertyChanged(() => DuckerPriorityText);
            RaisePropertyChanged(() => DuckerDepth);
            RaisePropertyChanged(() => DuckerDepthText);
            RaisePropertyChanged(() => DuckerAttack);
            RaisePropertyChanged(() => DuckerAttackText);
            RaisePropertyChanged(() => DuckerRelease);
            RaisePropertyChanged(() => DuckerReleaseText);
            RaisePropertyChanged(() => IsDuckerOn);
            RaisePropertyChanged(() => DuckerOnOffText);
        }

        /// <summary>
        /// Resets the entity to its defaults and sends it. Views update only through the entity's
        /// own change events.
        /// </summary>
        public sealed override void ClearData()
        {
            _entity.SetDefault();
            MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
        }

        /// <summary>
        /// Finds the channel's index in the route mixer configuration from the entity's Attribute1.
        /// It then bundles the automix, gate and ducker parameters at that index into an
        /// AutoMixConfigureGroup, which is the only type PasteData accepts.
        /// </summary>
        public override object SerializeData()
        {
            RouteMixerConfigure rmc = _entity.GetRouteMixerConfigure();
            int nChIndex = rmc.GetChIndex(_entity.Attribute1);

            return new AutoMixConfigureGroup(rmc.MixerAutoMixConfigure.Param[nChIndex],
                rmc.MixerGateConfigure.Param[nChIndex], rmc.MixerDuckerConfigure.Param[nChIndex]);
        }

        /// <summary>
        /// Returns false and sends nothing for any object that is not an AutoMixConfigureGroup,
        /// including null. Otherwise it copies the data and sends the entity whether or not the
        /// copy succeeded, then returns the copy's result.
        /// </summary>
        public override bool PasteData(object data)
        {
            AutoMixConfigureGroup ch = data as AutoMixConfigureGroup;
            if (null == ch)
                return false;

            bool bResult = _entity.Copy(ch);
            MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            return bResult;
        }

        /// <summary>
        /// Lets the owner refresh the meter when the speaker's online state changes, since no level
        /// event fires for that.
        /// </summary>
        public void NotifyOnlineStatus()
        {
            UpdateLevelMeters();
        }

        void UpdateLevelMeters()
        {
            if (null == _entity)
                return;

            // Online, the meter shows the entity's live RMS level, reduction and gate-closed flag.
            // Offline, it is parked at GateMeterThreshMin with zero reduction and the gate shown
            // open.
            if (_stack.MainSpeaker.IsOnline == true)
            {
                GateStatus.Update(_entity.GateRmsLevel, _entity.GateReductionLevel, _entity.GateClose);
            }
            else
            {
                GateStatus.Update(AppEntity.GateMeterThreshMin, 0, false);
            }
        }

        /// <summary>
        /// Matches the entity's property name against names taken from member expressions, so
        /// renaming an entity member keeps the match in step. Each setting raises its property and
        /// its text form. IsGateVoiceOn maps to IsVoiceOn. The three level fields refresh the meter
        /// instead, and any other name is ignored.
        /// </summary>
        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.GateThresh))
            {
                RaisePropertyChanged(() => GateThresh);
                RaisePropertyChanged(() => GateThreshText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.GateHysteresis))
            {
                RaisePropertyChanged(() => GateHysteresis);
                RaisePropertyChanged(() => GateHysteresisText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.GateDepth))
            {
                RaisePropertyChanged(() => GateDepth);
                RaisePropertyChanged(() => GateDepthText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.GateHold))
            {
                RaisePropertyChanged(() => GateHold);
                RaisePropertyChanged(() => GateHoldText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.GateAttack))
            {
                RaisePropertyChanged(() => GateAttack);
                RaisePropertyChanged(() => GateAttackText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.GateRelease))
            {
                RaisePropertyChanged(() => GateRelease);
                RaisePropertyChanged(() => GateReleaseText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.IsGateOn))
            {
                RaisePropertyChanged(() => IsGateOn);
                RaisePropertyChanged(() => GateOnOffText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.IsGateVoiceOn))
            {
                RaisePropertyChanged(() => IsVoiceOn);
                RaisePropertyChanged(() => VoiceOnOffText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.DuckerPriority))
            {
                RaisePropertyChanged(() => DuckerPriority);
                RaisePropertyChanged(() => DuckerPriorityText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.DuckerDepth))
            {
                RaisePropertyChanged(() => DuckerDepth);
                RaisePropertyChanged(() => DuckerDepthText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.DuckerAttack))
            {
                RaisePropertyChanged(() => DuckerAttack);
                RaisePropertyChanged(() => DuckerAttackText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.DuckerRelease))
            {
                RaisePropertyChanged(() => DuckerRelease);
                RaisePropertyChanged(() => DuckerReleaseText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.IsDuckerOn))
            {
                RaisePropertyChanged(() => IsDuckerOn);
                RaisePropertyChanged(() => DuckerOnOffText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.GateReductionLevel) ||
                e.PropertyName == LinqUtility.GetMemberName(() => _entity.GateRmsLevel) ||
                e.PropertyName == LinqUtility.GetMemberName(() => _entity.GateClose))
            {
                // One refresh covers all three level fields because GateStatus.Update takes them
                // together.
                UpdateLevelMeters();
            }
        }

        /// <summary>
        /// Unbinds the entity handler so the entity no longer holds this object. The base disposal
        /// runs in finally, so it still happens if unbinding throws.
        /// </summary>
        protected sealed override void DisposeManagedResource()
        {
            try
            {
                if (null != _entity)
                    _entity.UnBindNotifyChanged(this, OnPropertyChanged);
            }
            finally
            {
                base.DisposeManagedResource();
            }
        }
    }
}

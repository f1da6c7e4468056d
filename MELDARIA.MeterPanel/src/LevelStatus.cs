/*
 * Wraps one level entity so that a meter can bind to it. Each constructor takes the entity from a
 * stack's mixer meters, from a stack's input selector entries, from a speaker's input or output
 * level, or directly as an argument. It then subscribes to the entity's change notifications and
 * sets the binding path "Level" with the range 0–96. A change to the entity's Level is passed on
 * as a change to this object's Level, and Level falls back to the application's LevelMeterMin when
 * there is no entity or its speaker is offline. Disposal unsubscribes and releases the entity.
 */
using System.Linq.Expressions;
using System.ComponentModel;
using System.Windows;
using MELDARIA.CommonLib.Linq;
using MELDARIA.D2K.Data;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.MeterPanel
{
    /// <summary>
    /// MeterCtrl reads Path, Max and Min when an instance is assigned to its LevelStatus property,
    /// and Path names a property on this same object.
    /// </summary>
    public class LevelStatus : D2K.Data.ALControlBase
    {
        /// <summary>
        /// Binding Path
        /// </summary>
        public string Path { get; protected set; }

        /// <summary>
        /// Max Number
        /// </summary>
        public double Max { get; protected set; }

        /// <summary>
        /// Min Number
        /// </summary>
        public double Min { get; protected set; }

        /// <summary>
        /// アクティブ状態(ボーカライザーに利用)
        /// </summary>
        public bool IsActivated { get; set; }

        /// <summary>
        /// レベル
        /// </summary>
        public int Level
        {
            get
            {
                // Offline or unbound meters report the application-wide minimum, which
                // MeterConverter clamps and offsets to 0, so the bar sits at its rest position
                // rather than showing a stale level.
                if (_entity == null || !_entity.Speaker.IsOnline)
                    return MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetApplicationEntity().LevelMeterMin;

                return _entity.Level;
            }
        }
        private MELDARIA.ALControlLib.Entities.StackEntity _stack = null;
        private MELDARIA.ALControlLib.Entities.LevelStatusEntity _entity = null;

        /// <summary>
        /// This constructor has no entity, so Level always returns LevelMeterMin and no change
        /// notification is ever raised.
        /// </summary>
        public LevelStatus(string path, double max, double min, bool isActivated = false)
        {
            this.Path = path;
            this.Max = max;
            this.Min = min;
            IsActivated = isActivated;
        }

        public LevelStatus(MELDARIA.ALControlLib.Entities.StackEntity stack, MELDARIA.ALControlLib.Entities.ControlEntityBase.ControlType controlType, bool isActivated)
        {
            // A null stack leaves Path null, Max and Min at 0 and nothing subscribed.
            if (stack == null)
            {
                return;
            }

            _stack = stack;

            // The first entry whose ControlTypeKind matches wins, and any later duplicates are
            // ignored.
            foreach (var item in stack.MixerMeterEntities)
            {
                if (item.ControlTypeKind == controlType)
                {
                    this._entity = item;
                    break;
                }
            }

            _entity.BindNotifyChanged(this, OnPropertyChanged);

            // "Level" resolves to this class's Level property rather than the entity's, so
            // bindings go through the offline fallback.
            this.Path = "Level";
            this.Max = 96 * 1;
            this.Min = 0;
            IsActivated = isActivated;
        }

        /// <summary>
        /// 入力切替機用
        /// </summary>
        /// <param name="stack"></param>
        /// <param name="controlType"></param>
        public LevelStatus(MELDARIA.ALControlLib.Entities.StackEntity stack, MELDARIA.ALControlLib.Entities.ControlEntityBase.ControlType controlType)
        {
            _stack = stack;
            if (stack == null)
            {
                return;
            }

            foreach (var item in stack.InputSelectorLevelStatusEntities)
            {
                if (item.ControlTypeKind == controlType)
                {
                    this._entity = item;
                    break;
                }
            }

            // With no matching entry, _entity stays null, and the instance still gets its path and
            // range but always reports LevelMeterMin.
            if (_entity != null)
            {
                _entity.BindNotifyChanged(this, OnPropertyChanged);
            }

            this.Path = "Level";
            this.Max = 96 * 1;
            this.Min = 0;
            // This constructor takes no isActivated argument, so the flag is always false here.
            IsActivated = false;
        }

        /// <summary>
        /// Only SpeakerInputLevel and SpeakerOutputLevel pick an entity. For any other type _entity
        /// stays null and the BindNotifyChanged call throws.
        /// </summary>
        public LevelStatus(MELDARIA.ALControlLib.Entities.SpeakerEntity speaker, MELDARIA.ALControlLib.Entities.ControlEntityBase.ControlType controlType)
        {
            if (controlType == MELDARIA.ALControlLib.Entities.ControlEntityBase.ControlType.SpeakerInputLevel)
            {
                _entity = speaker.InputLevelEntity;
            }
            else if (controlType == MELDARIA.ALControlLib.Entities.ControlEntityBase.ControlType.SpeakerOutputLevel)
            {
                _entity = speaker.OutputLevelEntity;
            }

            _entity.BindNotifyChanged(this, OnPropertyChanged);

            this.Path = "Level";
            this.Max = 96 * 1;
            this.Min = 0;
            IsActivated = false;
            // The speaker's name is copied to the inherited Name property, but only after binding
            // succeeds.
            this.Name = speaker.Name;
        }

        public LevelStatus(MELDARIA.ALControlLib.Entities.LevelStatusEntity entity, MELDARIA.ALControlLib.Entities.ControlEntityBase.ControlType controlType)
        {
            // A null entity leaves this instance without a path or range, since Path stays null
            // and Max and Min stay 0.
            if (entity == null)
            {
                return;
            }

            _entity = entity;


            _entity.BindNotifyChanged(this, OnPropertyChanged);

            this.Path = "Level";
            this.Max = 96 * 1;
            this.Min = 0;
        }

        /// <summary>
        /// Level also depends on Speaker.IsOnline, which OnPropertyChanged does not watch. The
        /// owner calls this after the online state changes so that bound meters re-read Level and
        /// pick up or drop the fallback.
        /// </summary>
        public void NotifyOnlineStatus()
        {
            RaisePropertyChanged(() => Level);
        }
        /// <summary>
        /// Entity側プロパティ変更通知ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The member name comes from an expression instead of the string "Level", and every
            // other entity property change is ignored.
            if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.Level))
            {
                RaisePropertyChanged(() => Level);
            }
        }

        protected sealed override void DisposeManagedResource()
        {
            try
            {
                if (_entity != null)
                {
                    // Unbinding stops the entity's notifications from reaching this instance, and
                    // clearing _entity makes Level return LevelMeterMin from then on.
                    _entity.UnBindNotifyChanged(this, OnPropertyChanged);
                    _entity = null;
                }
            }
            finally
            {
                // Running this in finally lets the base cleanup run even when unbinding throws.
                base.DisposeManagedResource();
            }


        }
    }

    public sealed class InputSelectorLevelStatus : LevelStatus
    {
        /// <summary>
        /// 選択状態フラグ
        /// </summary>
        public bool IsSelected { get; set; }
        /// <summary>
        /// This calls the input selector constructor; IsSelected is a plain auto-property that
        /// starts false and raises no change notification.
        /// </summary>
        public InputSelectorLevelStatus(MELDARIA.ALControlLib.Entities.StackEntity stack, MELDARIA.ALControlLib.Entities.ControlEntityBase.ControlType controlType)
            : base(stack, controlType)
        {
        }
    }
}

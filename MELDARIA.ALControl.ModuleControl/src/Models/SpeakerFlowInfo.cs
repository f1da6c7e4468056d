/*
 * Gathers the control objects a speaker's signal-flow view binds to, all built from one
 * SpeakerEntity: input and output level status, mute, trim, crossover, EQ, full-band and per-band
 * leveler, delay and the entity's grouping. Each property keeps its value in a backing field and
 * raises a property-changed notification only when the new value differs under ==. Apart from the
 * two level statuses, the setters are private, so those objects are fixed once the constructor has
 * run. NotifyOnlineStatus passes an online-state refresh on to the two level statuses.
 */
using System;
using System.Linq.Expressions;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.DelayCtrl.Logic;
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.MeterPanel;
using MELDARIA.WpfLib.Livet;


namespace MELDARIA.ALControl.ModuleControl.Models
{
    [Serializable]
    internal sealed class SpeakerFlowInfo : NotificationObjectBase
    {
        /// <summary>
        /// Backing field for the input meter; it can be replaced from outside through the public
        /// setter, which is why NotifyOnlineStatus checks it for null.
        /// </summary>
        private LevelStatus _levelStatusInput;
        /// <summary>入力レベルステータスを取得設定します。</summary>
        public LevelStatus LevelStatusInput
        {
            get
            {
                return _levelStatusInput;
            }
            set
            {
                // Assigning the same value returns early, so repeated writes raise no redundant
                // PropertyChanged event.
                if (_levelStatusInput == value)
                {
                    return;
                }

                _levelStatusInput = value;
                this.RaisePropertyChanged(() => this.LevelStatusInput);
            }
        }

        private LevelStatus _levelStatusOutput;
        /// <summary>出力レベルステータスを取得設定します。</summary>
        public LevelStatus LevelStatusOutput
        {
            get
            {
                return _levelStatusOutput;
            }
            set
            {
                if (_levelStatusOutput == value)
                {
                    return;
                }

                _levelStatusOutput = value;
                this.RaisePropertyChanged(() => this.LevelStatusOutput);
            }
        }

        private MuteObj _mute;
        /// <summary>ミュートオブジェクトを取得設定します。</summary>
        public MuteObj Mute
        {
            get
            {
                return _mute;
            }
            // The mute object, like the processing objects below, is assigned only by the
            // constructor, yet keeps the same change check and notification.
            private set
            {
                if (_mute == value)
                {
                    return;
                }

                _mute = value;
                this.RaisePropertyChanged(() => this.Mute);
            }
        }

        private TrimObj _trim;
        /// <summary>ゲインオブジェクトを取得設定します。</summary>
        public TrimObj Trim
        {
            get
            {
                return _trim;
            }
            private set
            {
                if (_trim == value)
                {
                    return;
                }

                _trim = value;
                this.RaisePropertyChanged(() => this.Trim);
            }
        }

        private XoverChnlObj _xOver;
        /// <summary>クロスオーバーオブジェクトを取得設定します。</summary>
        public XoverChnlObj Xover
        {
            get
            {
                return _xOver;
            }
            private set
            {
                if (_xOver == value)
                {
                    return;
                }

                _xOver = value;
                this.RaisePropertyChanged(() => this.Xover);
            }
        }

        private EQChnlObj _eq;
        /// <summary>ＥＱオブジェクトを取得設定します。</summary>
        public EQChnlObj EQ
        {
            get
            {
                return _eq;
            }
            private set
            {
                if (_eq == value)
                {
                    return;
                }

                _eq = value;
                this.RaisePropertyChanged(() => this.EQ);
            }
        }

        private CompLevelerObj _compLeveler;
        /// <summary>リミッター（全帯域）オブジェクトを取得設定します。</summary>
        public CompLevelerObj CompLeveler
        {
            get
            {
                return _compLeveler;
            }
            private set
            {
                if (_compLeveler == value)
                {
                    return;
                }

                _compLeveler = value;
                this.RaisePropertyChanged(() => this.CompLeveler);
            }
        }

        private BandCompLevelerObj _bandCompLeveler;
        /// <summary>リミッター（帯域）オブジェクトを取得設定します。</summary>
        public BandCompLevelerObj BandCompLeveler
        {
            get
            {
                return _bandCompLeveler;
            }
            private set
            {
                if (_bandCompLeveler == value)
                {
                    return;
                }

                _bandCompLeveler = value;
                this.RaisePropertyChanged(() => this.BandCompLeveler);
            }
        }

        private DelayObj _delay;
        /// <summary>ディレイオブジェクトを取得設定します。</summary>
        public DelayObj Delay
        {
            get
            {
                return _delay;
            }
            private set
            {
                if (_delay == value)
                {
                    return;
                }

                _delay = value;
                this.RaisePropertyChanged(() => this.Delay);
            }
        }

        private GroupingEntity _grouping;
        /// <summary>グルーピングを取得設定します。</summary>
        public GroupingEntity Grouping
        {
            get
            {
                return _grouping;
            }
            private set
            {
                if (_grouping == value)
                {
                    return;
                }

                _grouping = value;
                this.RaisePropertyChanged(() => this.Grouping);
            }
        }

        /// <summary>
        /// Builds every object from the same speaker entity, assigning each through its setter, so
        /// each assignment raises its own change notification.
        /// </summary>
        internal SpeakerFlowInfo(SpeakerEntity speakerEntity)
        {
            if (speakerEntity == null)
            {
                // A null entity is rejected before any object is created, so construction either
                // fails at once or builds every object from this one entity.
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => speakerEntity));
            }

            // Both meters wrap the same entity and differ only in control type, input level versus
            // output level.
            this.LevelStatusInput = new LevelStatus(speakerEntity, ControlEntityBase.ControlType.SpeakerInputLevel);
            this.LevelStatusOutput = new LevelStatus(speakerEntity, ControlEntityBase.ControlType.SpeakerOutputLevel);
            this.Mute = new MuteObj(speakerEntity);
            this.Trim = new TrimObj(speakerEntity);
            // Crossover and EQ come from static factory methods; whatever they return, null
            // included, is stored as it is.
            this.Xover = XoverChnlObj.CreateXoverChnlObj(speakerEntity);
            this.EQ = EQChnlObj.CreateEQObj(speakerEntity);
            // The full-band leveler is tied to the Comp control type, while the per-band leveler
            // takes only the entity.
            this.CompLeveler = new CompLevelerObj(speakerEntity, ControlEntityBase.ControlType.Comp);
            this.BandCompLeveler = new BandCompLevelerObj(speakerEntity);
            this.Delay = new DelayObj(speakerEntity);
            // Grouping is the entity's own GroupingEntity reference taken once here, so a later
            // change of that reference on the entity is not picked up.
            this.Grouping = speakerEntity.GroupingEntity;
        }

        /// <summary>
        /// Forwards the online-state refresh to the input and output meters only; the mute, trim,
        /// crossover, EQ, leveler and delay objects are not told.
        /// </summary>
        internal void NotifyOnlineStatus()
        {
            // The null checks cover a level status set to null through its public setter.
            if (this.LevelStatusInput != null)
            {
                this.LevelStatusInput.NotifyOnlineStatus();
            }
            if (this.LevelStatusOutput != null)
            {
                this.LevelStatusOutput.NotifyOnlineStatus();
            }
        }
    }
}

/*
 * Connects one mixer fader channel entity to bindable properties. Reads convert the stored gain
 * into a clamped gain, a table-mapped position or display text. Writes clamp the value, store it
 * in the entity and hand the entity to RequestByControl on the main control processor interface.
 * Entity change notifications come back through OnPropertyChanged, which raises the matching view
 * properties or refreshes LevelStatusObj. Serialize, paste and clear work on the same entity, and
 * each write is followed by a request. Disposal removes the entity subscription.
 */
using System;
using System.ComponentModel;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.CommonLib.Linq;
using MELDARIA.D2K.Data;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.FaderCtrl.Logic
{
    /// <summary>
    /// コントローラオブジェクト
    /// </summary>
    public class FaderObj : ALControlBase
    {
        /// <summary>
        /// Used only by UpdateLevelMeters, to check whether the stack's main speaker is online.
        /// </summary>
        private StackEntity _stack = null;
        /// <summary>
        /// Set only by the two channel constructors, so an object built with the two-argument
        /// constructor has no entity, and IsFaderOn then reads false.
        /// </summary>
        private FaderEntity _entity = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="stack">管理スタック情報</param>
        /// <param name="controlType">コントロールの種類</param>
        public FaderObj(StackEntity stack, ControlEntityBase.ControlType controlType)
        {
            // With a null stack the object is left with ControlType at its default, IsEnabled
            // false and LevelStatusObj null.
            if (stack == null == true) return;

            _stack = stack;

            this.ControlType = controlType;
            this.IsEnabled = true;

            this.LevelStatusObj = new LevelStatusObj();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="channel">入出力Ch</param>
        public FaderObj(StackEntity stack, ControlEntityBase.ControlType controlType, ControlEntityBase.ChannelInput channel)
            : this(stack, controlType)
        {
            // The check is repeated because the return in the chained constructor leaves only that
            // constructor's body, not this one.
            if (stack == null == true) return;

            // The enum value cast to int is the index into FaderInEntities, so the enum order must
            // match the collection order.
            _entity = stack.FaderInEntities[(int)channel];
            // OnPropertyChanged depends on this subscription, and DisposeManagedResource removes
            // it.
            _entity.BindNotifyChanged(this, OnPropertyChanged);
            // Enum.GetName returns the member name, such as the channel's identifier, or null if
            // the value is not a defined member.
            this.Name = Enum.GetName(typeof(ControlEntityBase.ChannelInput), channel);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="channel">入出力Ch</param>
        public FaderObj(StackEntity stack, ControlEntityBase.ControlType controlType, ControlEntityBase.ChannelOut channel)
            : this(stack, controlType)
        {
            if (stack == null == true) return;

            _entity = stack.FaderOutEntities[(int)channel];
            _entity.BindNotifyChanged(this, OnPropertyChanged);
            this.Name = Enum.GetName(typeof(ControlEntityBase.ChannelOut), channel);
        }

        /// <summary>
        /// コントロールの種類
        /// </summary>
        public ControlEntityBase.ControlType ControlType
        {
            get;
            private set;
        }

        /// <summary>
        /// レベルステータス
        /// </summary>
        public LevelStatusObj LevelStatusObj
        {
            get;
            private set;
        }

        /// <summary>
        /// 有効・無効
        /// </summary>
        public bool IsEnabled
        {
            get;
            private set;
        }

        /// <summary>
        /// フェーダー値
        /// </summary>
        public int FaderGain
        {
            // Returns the clamped gain from GetFaderGain, not the raw entity value.
            get { return this.GetFaderGain(); }
            set { SetFaderGain(value); }
        }
        /// <summary>
        /// Gain expressed as a position through FaderPositionTable; setting it converts back to
        /// gain and uses the same clamping as FaderGain.
        /// </summary>
        public int FaderPos
        {
            get { return this.GetFaderPos(); }
            set { SetFaderPos(value); }
        }
        /// <summary>
        /// Read-only; it changes together with Fader, and OnPropertyChanged raises it at the same
        /// time.
        /// </summary>
        public string FaderValueString
        {
            get { return GetFaderValueString(); }
        }

        /// <summary>
        /// フェーダーのオン/オフ状態
        /// </summary>
        public bool IsFaderOn
        {
            get
            {
                return _entity != null ? _entity.IsFaderOn : false;
            }
            set
            {
                if (_entity == null == true) return;

                // The entity is written and a request is sent only on an actual change, so setting
                // the same value again sends nothing.
                if (_entity.IsFaderOn != value)
                {
                    _entity.IsFaderOn = value;
                    MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
                }
            }
        }

        /// <summary>
        /// 通知コールバック
        /// </summary>
        /// <param name="state">状態</param>
        public override void OnNotifyDataChanged(object state)
        {
            // Re-raises every fader property so bindings reread the entity. The level meter is not
            // refreshed here.
            RaisePropertyChanged(() => FaderPos);
            RaisePropertyChanged(() => FaderGain);
            RaisePropertyChanged(() => FaderValueString);
            RaisePropertyChanged(() => IsFaderOn);
        }

        /// <summary>
        /// フェーダー値取得
        /// </summary>
        private int GetFaderPos()
        {
            // Assumes _entity was set by a channel constructor; there is no null check.
            return FaderPositionTable.ToPos(_entity.Fader);
        }
        private int GetFaderGain()
        {
            var nFader = _entity.Fader;
            var appEntity = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

            // Any gain below the minimum becomes FaderGainMin - 1, one step below the range. For
            // example, with a minimum of m, both m - 5 and m - 100 read as m - 1.
            // GetFaderValueString relies on this marker value.
            if (nFader < appEntity.FaderGainMin)
            {
                nFader = appEntity.FaderGainMin - 1;
            }
            else if (nFader > appEntity.FaderGainMax)
            {
                nFader = appEntity.FaderGainMax;
            }

            return nFader;
        }

        /// <summary>
        /// フェーダー値設定
        /// </summary>
        private void SetFaderPos(int nPos)
        {
            // The position goes through the table first, so range limits apply to the resulting
            // gain, not to the position.
            SetFaderGain(FaderPositionTable.ToGain(nPos));
        }
        private void SetFaderGain(int nGain)
        {
            var appEntity = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

            // Out-of-range input is not rejected. Below FaderGainMin it is replaced by
            // FaderGainMinDrop, and above FaderGainMax it is capped.
            if (nGain < appEntity.FaderGainMin)
            {
                nGain = appEntity.FaderGainMinDrop;
            }
            else if (nGain > appEntity.FaderGainMax)
            {
                nGain = appEntity.FaderGainMax;
            }

            // The entity is written and a request is sent only when the clamped gain differs from
            // the stored one.
            if (_entity.Fader != nGain)
            {
                _entity.Fader = nGain;
                MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
            }
        }

        /// <summary>
        /// フェーダー値の文字列を取得する
        /// </summary>
        private string GetFaderValueString()
        {
            var nVal = this.GetFaderGain();
            // Only the min - 1 marker from GetFaderGain can fall below the minimum, so this branch
            // shows the IDS_INFINITY_MIN text instead of a number.
            if (nVal < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().FaderGainMin)
            {
                return FaderCtrl.Logic.Properties.Resources.IDS_INFINITY_MIN;
            }
            // The gain is in tenths, so -125 is formatted as "-12.5" and 0 as "0.0", using the
            // current culture's decimal separator.
            return String.Format("{0:F1}", System.Convert.ToDouble(nVal) / 10.0);
        }

        /// <summary>
        /// ゲイン値からフェーダー位置を算出
        /// </summary>
        /// <param name="nFaderGain">ゲイン値(-0.1dB刻み)</param>
        /// <returns>フェーダー位置</returns>
        public static int GetFaderPos(int nFaderGain)
        {
            // Static form of the position lookup for callers that have a gain but no instance; it
            // does no clamping.
            return FaderPositionTable.ToPos(nFaderGain);
        }

        /// <summary>
        /// フェーダー位置からゲイン値の算出
        /// </summary>
        /// <param name="nFaderPos">フェーダー位置</param>
        /// <returns>ゲイン値(-0.1dB刻み)</returns>
        public static int GetFaderGain(int nFaderPos)
        {
            // Static reverse lookup; it does not clamp the result to the application gain range.
            return FaderPositionTable.ToGain(nFaderPos);
        }

        /// <summary>
        /// シリアライズデータを取得します。
        /// </summary>
        /// <returns>シリアライズデータ</returns>
        public override object SerializeData()
        {
            // Finds the configuration block for this fader through the entity's stack information.
            var cfg = _entity.GetStackInformation().RoutingManager.RoutingConfigure.RouteMixerConfigure.MixerFaderConfigure;
            // Attribute1 and Attribute2 select the channel's slot in Param, and that stored
            // element is what gets returned.
            return cfg.Param[cfg.GetChIndex(_entity.Attribute1, _entity.Attribute2)];
        }

        /// <summary>
        /// シリアライズデータを挿入します。
        /// </summary>
        /// <param name="data">シリアライズデータ</param>
        /// <returns>true:成功</returns>
        public override bool PasteData(object data)
        {
            // Any other type is refused without touching the entity.
            if (data is MixerFaderCfgTAG == false) return false;

            var param = (MixerFaderCfgTAG)data;
            bool result = _entity.Copy(param);
            // The request is sent even when Copy reports failure; the caller still receives that
            // false result.
            MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);

            return result;
        }

        /// <summary>
        /// データをクリアします。
        /// </summary>
        public sealed override void ClearData()
        {
            // Restores the entity defaults and sends them through the same request path as an
            // edit.
            _entity.SetDefault();
            MainControlProcessor.GetInstance().Interface.RequestByControl(_entity);
        }

        /// <summary>
        /// オンライン状態発生イベント
        /// </summary>
        public void NotifyOnlineStatus()
        {
            UpdateLevelMeters();
        }

        /// <summary>
        /// レベルメーターの表示を更新する
        /// </summary>
        private void UpdateLevelMeters()
        {
            if (_entity == null == true) return;

            // Shows the entity level only while the main speaker is online. Offline, the meter is
            // forced to the application's LevelMin, so stale readings are not shown.
            if (_stack.MainSpeaker.IsOnline)
            {
                this.LevelStatusObj.Level = _entity.Level;
            }
            else
            {
                ApplicationEntity appEntity = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();
                this.LevelStatusObj.Level = appEntity.LevelMin;
            }
        }

        #region プロパティ変更通知

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Entity property names are compared with names taken from member expressions, so only
            // Fader, IsFaderOn and Level changes are handled. Any other name is ignored.
            if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.Fader))
            {
                RaisePropertyChanged(() => FaderPos);
                RaisePropertyChanged(() => FaderGain);
                RaisePropertyChanged(() => FaderValueString);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.IsFaderOn))
            {
                RaisePropertyChanged(() => IsFaderOn);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _entity.Level))
            {
                // Level changes update LevelStatusObj directly; no property change is raised on
                // this object.
                UpdateLevelMeters();
            }
        }

        #endregion

        #region リソース解放

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        protected sealed override void DisposeManagedResource()
        {
            try
            {
                // Runs in try so that base.DisposeManagedResource in finally still runs if
                // unbinding throws. The _entity reference itself is kept.
                if (_entity != null == true) _entity.UnBindNotifyChanged(this, OnPropertyChanged);
            }
            finally
            {
                base.DisposeManagedResource();
            }
        }

        #endregion
    }
}

/*
 * Wraps one speaker's DelayEntity as a bindable control object. Setters and the data operations
 * change the entity and then send it to the device through MainControlProcessor's
 * RequestByControl. Property changes on the entity come back through OnPropertyChanged and are
 * raised again as changes of this object's properties. Delay is kept in taps, and the text
 * properties convert it with DelayHelper. After disposal _speaker is null, so the getters return
 * defaults and the setters do nothing.
 */
using System;
using System.ComponentModel;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.CommonLib.Linq;
using MELDARIA.D2K.Data;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.DelayCtrl.Logic
{
    /// <summary>
    /// ディレイを操作します。
    /// </summary>
    public class DelayObj : ALControlBase
    {
        /// <summary>
        /// Set to null only in DisposeManagedResource; the members that test it for null return a
        /// default or do nothing after that.
        /// </summary>
        private SpeakerEntity _speaker = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DelayObj(SpeakerEntity speaker)
        {
            _speaker = speaker;
            // The same handler is removed in DisposeManagedResource, so the entity stops calling
            // back into a disposed object.
            _speaker.DelayEntity.BindNotifyChanged(this, OnPropertyChanged);
        }

        /// <summary>
        /// 名称
        /// </summary>
        public sealed override string Name
        {
            get { return _speaker != null ? _speaker.Name : null; }
            // The name always comes from the speaker, so assignments are ignored.
            protected set { }
        }

        /// <summary>
        /// 有効・無効 (disabled once the object is disposed)
        /// </summary>
        public bool IsEnabled
        {
            get { return _speaker != null; }
        }

        /// <summary>
        /// ディレイ (in taps of the device's sampling rate)
        /// </summary>
        public int Delay
        {
            get { return _speaker != null ? _speaker.DelayEntity.Delay : 0; }
            set { SetDelay(value); }
        }

        /// <summary>
        /// ディレイ文字列 (time in ms)
        /// </summary>
        public string DelayText
        {
            // Always milliseconds, whatever unit the application uses; for example, a value of 1.5
            // ms shows as "1.500ms". After disposal Delay is 0, so this shows "0.000ms".
            get { return string.Format("{0:F3}ms", DelayHelper.GetDelayValue(this.Delay, ALControlLib.AppParameterSection.DELAYUNIT.ms)); }
        }

        /// <summary>
        /// 距離文字列 (in the application's delay unit)
        /// </summary>
        public string DistanceText
        {
            get
            {
                // The unit is read on every get, so a change of unit or temperature is only shown
                // once OnDistanceTextPropertyChanged raises the notification.
                var unit = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().DelayUnit;
                return string.Format("{0:F3}", DelayHelper.GetDelayValue(this.Delay, unit));
            }
        }

        /// <summary>
        /// ディレイ On/Off
        /// </summary>
        public bool IsDelayOn
        {
            get { return _speaker != null ? _speaker.DelayEntity.IsDelayOn : false; }
            set
            {
                // An unchanged value or a disposed object sends no request.
                if (_speaker == null || _speaker.DelayEntity.IsDelayOn == value) return;

                _speaker.DelayEntity.IsDelayOn = value;
                // The entity is updated first, so the request carries the new on/off state.
                MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.DelayEntity);
            }
        }

        /// <summary>
        /// ディレイ On/Off 文字列
        /// </summary>
        public string DelayOnOffText
        {
            get { return IsDelayOn ? "On" : "Off"; }
        }

        /// <summary>
        /// ディレイの最大タップ数を取得します。
        /// </summary>
        public int GetMaxDelayTap()
        {
            // This is the same upper bound that SetDelay clamps to.
            return MainControlProcessor.GetInstance().Interface.GetApplicationEntity().DelayMax;
        }

        /// <summary>
        /// ディレイを増やします。
        /// </summary>
        public void IncDelay(int nDelta)
        {
            // Goes through SetDelay, so the result is clamped; for example, with DelayMax 1000 and
            // Delay 990, IncDelay(20) gives 1010, which is stored as 1000.
            SetDelay(this.Delay + nDelta);
        }

        /// <summary>
        /// ディレイを減らします。
        /// </summary>
        public void DecDelay(int nDelta)
        {
            // Clamped the same way; with DelayMin 0 and Delay 5, DecDelay(10) gives -5, which is
            // stored as 0.
            SetDelay(this.Delay - nDelta);
        }

        /// <summary>
        /// ディレイを設定します。範囲外の値は最小・最大に丸めます。
        /// </summary>
        public void SetDelay(int nValue)
        {
            var app = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();
            // Clamping happens before the null check, but a disposed object returns without
            // storing anything.
            if (nValue < app.DelayMin) nValue = app.DelayMin;
            else if (nValue > app.DelayMax) nValue = app.DelayMax;

            if (_speaker == null) return;

            // Only a changed value is written and sent, so setting the same value again sends
            // nothing to the device.
            if (_speaker.DelayEntity.Delay != nValue)
            {
                _speaker.DelayEntity.Delay = nValue;
                MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.DelayEntity);
            }
        }

        /// <summary>
        /// 距離表示の単位・温度が変わったときに呼ばれます。
        /// </summary>
        public void OnDistanceTextPropertyChanged()
        {
            // Unit and temperature do not live on the DelayEntity, so the owner must call this
            // when they change.
            RaisePropertyChanged(() => this.DistanceText);
        }

        /// <summary>
        /// 通知コールバック
        /// </summary>
        public override void OnNotifyDataChanged(object state)
        {
            // Raises all five properties, whichever value actually changed.
            RaisePropertyChanged(() => this.Delay);
            RaisePropertyChanged(() => this.DelayText);
            RaisePropertyChanged(() => this.DistanceText);
            RaisePropertyChanged(() => this.IsDelayOn);
            RaisePropertyChanged(() => this.DelayOnOffText);
        }

        /// <summary>
        /// データをクリアします。
        /// </summary>
        public sealed override void ClearData()
        {
            if (_speaker == null) return;

            // Resets the entity, then sends it so the device gets the defaults too.
            _speaker.DelayEntity.SetDefault();
            MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.DelayEntity);
        }

        /// <summary>
        /// シリアライズデータを取得します。
        /// </summary>
        public override object SerializeData()
        {
            // Returns the speaker's SpkDelayConfigure, which is the type PasteData accepts.
            return _speaker.DelayEntity.GetSpkInformation().SpkConfigure.SpkDelayConfigure;
        }

        /// <summary>
        /// シリアライズデータを挿入します。
        /// </summary>
        public override bool PasteData(object data)
        {
            var cfg = data as SpkDelayConfigure;
            // Data of any other type returns false and sends no request.
            if (cfg == null) return false;

            var result = _speaker.DelayEntity.Copy(cfg);
            // The request is sent even when Copy returns false.
            MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.DelayEntity);

            return result;
        }

        #region プロパティ変更通知

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are compared with the member names of the entity. A Delay change
            // affects the three delay-derived properties, and an IsDelayOn change affects the two
            // on/off properties; other names are ignored.
            if (e.PropertyName == LinqUtility.GetMemberName(() => _speaker.DelayEntity.Delay))
            {
                RaisePropertyChanged(() => this.Delay);
                RaisePropertyChanged(() => this.DelayText);
                RaisePropertyChanged(() => this.DistanceText);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _speaker.DelayEntity.IsDelayOn))
            {
                RaisePropertyChanged(() => this.IsDelayOn);
                RaisePropertyChanged(() => this.DelayOnOffText);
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
                if (_speaker != null)
                {
                    // Unsubscribes before clearing _speaker, because the unsubscription needs the
                    // entity.
                    _speaker.DelayEntity.UnBindNotifyChanged(this, OnPropertyChanged);
                    _speaker = null;
                }
            }
            finally
            {
                // Runs the base cleanup even if unsubscribing throws.
                base.DisposeManagedResource();
            }
        }

        #endregion
    }
}

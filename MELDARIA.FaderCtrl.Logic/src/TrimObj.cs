/*
 * Binds a speaker's trim settings, gain and polarity, to view properties, including text forms for
 * display. Reads come from the speaker's TrimEntity. Writes clamp gain to the application's trim
 * range, store it only when it changes, and call RequestByControl on the main control processor
 * interface. TrimEntity notifications come back through OnPropertyChanged, which raises each value
 * together with its text form. Clear, serialize and paste work on the same entity. Disposal
 * unsubscribes and releases the speaker.
 */
using System;
using System.ComponentModel;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.CommonLib.Linq;
using MELDARIA.D2K.Data;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.FaderCtrl.Logic
{
    /// <summary>
    /// トリムを操作します。
    /// </summary>
    public class TrimObj : ALControlBase
    {
        private SpeakerEntity _speaker = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrimObj(SpeakerEntity speaker)
        {
            // Needs a non-null speaker, because TrimEntity is accessed immediately to subscribe.
            _speaker = speaker;
            _speaker.TrimEntity.BindNotifyChanged(this, OnPropertyChanged);
        }

        /// <summary>
        /// スピーカエンティティ
        /// </summary>
        public SpeakerEntity SpeakerEntity
        {
            get { return _speaker; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public sealed override string Name
        {
            // The empty setter keeps Name tied to the speaker's name.
            get { return _speaker != null ? _speaker.Name : null; }
            protected set { }
        }

        /// <summary>
        /// トリムゲイン
        /// </summary>
        public int TrimGain
        {
            get { return GetGain(); }
            set { SetGain(value); }
        }

        /// <summary>
        /// トリムゲイン文字列
        /// </summary>
        public string TrimGainString
        {
            get { return GetGainValueString (); }
        }

        /// <summary>
        /// 極性反転
        /// </summary>
        public bool IsPolarityInverse
        {
            get { return GetPolarity();  }
            set { SetPolarity(value);  }
        }

        /// <summary>
        /// 極性反転文字
        /// </summary>
        public string IsPolarityString
        {
            // Text is fixed to "Normal" or "Inverse" and is not localized. After disposal it reads
            // "Normal".
            get 
            {
                var result = GetPolarity();
                if (result == false)
                {
                    return "Normal";
                }
                return "Inverse";
            }
        }

        /// <summary>
        /// 通知コールバック
        /// </summary>
        /// <param name="state">状態</param>
        public override void OnNotifyDataChanged(object state)
        {
            // Raises each value together with its text form so both bindings refresh.
            RaisePropertyChanged(() => this.TrimGain);
            RaisePropertyChanged(() => this.TrimGainString);
            RaisePropertyChanged(() => this.IsPolarityInverse);
            RaisePropertyChanged(() => this.IsPolarityString);
        }

        /// <summary>
        /// トリムゲインを取得します。
        /// </summary>
        /// <returns>トリムゲイン</returns>
        public int GetGain()
        {
            // Returns 0 once the speaker has been released.
            return _speaker != null ? _speaker.TrimEntity.TrimGain : 0;
        }

        /// <summary>
        /// トリムゲインを設定します。
        /// </summary>
        /// <param name="nValue">トリムゲイン</param>
        public void SetGain(int nValue)
        {
            // Clamping happens before the null check and reads the application entity again for
            // each bound. For example, a value above TrimGainMax is stored as TrimGainMax.
            if (nValue < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().TrimGainMin)
            {
                nValue = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().TrimGainMin;
            }
            else if (nValue > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().TrimGainMax)
            {
                nValue = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().TrimGainMax;
            }

            // With no speaker, the clamped value is dropped.
            if (_speaker == null == true) return;

            // The entity is written and a request is sent only when the clamped gain differs from
            // the stored gain.
            if (_speaker.TrimEntity.TrimGain != nValue)
            {
                _speaker.TrimEntity.TrimGain = nValue;
                MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.TrimEntity);
            }
        }

        /// <summary>
        /// トリムゲイン値文字列を取得します。
        /// </summary>
        /// <returns>トリムゲイン値文字列</returns>
        public string GetGainValueString()
        {
            int result = this.GetGain();
            // The stored value is divided by ten and shown with one decimal, so 35 becomes "3.5"
            // and -5 becomes "-0.5", in the current culture's format.
            return string.Format("{0:F1}", System.Convert.ToDouble(result) / 10.0);
        }

        /// <summary>
        /// 極性反転の取得
        /// </summary>
        /// <returns>true:反転、false:正転</returns>
        public bool GetPolarity()
        {
            // Returns false, meaning normal polarity, once the speaker has been released.
            return _speaker != null ? _speaker.TrimEntity.IsPolarityInverse : false;
        }

        /// <summary>
        /// 極性反転の設定
        /// </summary>
        /// <param name="bInverse">true:反転、false:正転</param>
        public void SetPolarity(bool bInverse)
        {
            if (_speaker == null == true) return;

            // Same change-only rule as SetGain.
            if (_speaker.TrimEntity.IsPolarityInverse != bInverse)
            {
                _speaker.TrimEntity.IsPolarityInverse = bInverse;
                MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.TrimEntity);
            }
        }

        /// <summary>
        /// データをクリアします。
        /// </summary>
        public sealed override void ClearData()
        {
            // Unlike the other entity operations here, clearing does nothing once the speaker has
            // been released.
            if (_speaker == null == true) return;

            _speaker.TrimEntity.SetDefault();
            MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.TrimEntity);
        }

        /// <summary>
        /// シリアライズデータを取得します。
        /// </summary>
        /// <returns>シリアライズデータ</returns>
        public override object SerializeData()
        {
            // Returns the speaker's gain configuration, the same type that PasteData accepts back.
            return _speaker.TrimEntity.GetSpkInformation().SpkConfigure.SpkGainConfigure;
        }

        /// <summary>
        /// シリアライズデータを挿入します。
        /// </summary>
        /// <param name="data">シリアライズデータ</param>
        /// <returns>true:成功</returns>
        public override bool PasteData(object data)
        {
            // Any object that is not a SpkGainConfigure, and null, makes the paste return false.
            var cfg = data as SpkGainConfigure;
            if (cfg == null == true) return false;

            var result = _speaker.TrimEntity.Copy(cfg);
            // The request is sent even if Copy returns false.
            MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.TrimEntity);

            return result;
        }

        #region プロパティ変更通知

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each entity property maps to a value property and its string property, so text and
            // number stay in step.
            if (e.PropertyName == LinqUtility.GetMemberName(() => _speaker.TrimEntity.TrimGain))
            {
                RaisePropertyChanged(() => this.TrimGain);
                RaisePropertyChanged(() => this.TrimGainString);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName(() => _speaker.TrimEntity.IsPolarityInverse))
            {
                RaisePropertyChanged(() => this.IsPolarityInverse);
                RaisePropertyChanged(() => this.IsPolarityString);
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
                // After unbinding, _speaker is set to null so the getters fall back to their
                // defaults.
                if (_speaker != null == true)
                {
                    _speaker.TrimEntity.UnBindNotifyChanged(this, OnPropertyChanged);
                    _speaker = null;
                }
            }
            finally
            {
                base.DisposeManagedResource();
            }
        }

        #endregion
    }
}

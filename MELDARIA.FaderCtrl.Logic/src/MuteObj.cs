/*
 * Binds a speaker's mute state to the IsMutingOn property. Reads and writes go to the speaker's
 * MuteEntity, and each write that changes the entity is followed by a RequestByControl call on the
 * main control processor interface. Changes reported by the entity return through
 * OnPropertyChanged and re-raise IsMutingOn. Clear, serialize and paste use the same MuteEntity.
 * Disposal unsubscribes and drops the speaker, after which reads return defaults.
 */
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
    /// ミュートを操作します。
    /// </summary>
    public class MuteObj : ALControlBase
    {
        /// <summary>
        /// Cleared to null on disposal; the null checks in Name, GetMute and SetMute cover that
        /// state.
        /// </summary>
        private SpeakerEntity _speaker = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="speaker">専用エンティティ</param>
        public MuteObj(SpeakerEntity speaker)
        {
            _speaker = speaker;
            // Dereferences the speaker at once, so the constructor needs a non-null speaker with a
            // MuteEntity.
            _speaker.MuteEntity.BindNotifyChanged(this, OnPropertyChanged);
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
            get { return _speaker != null ? _speaker.Name : null; }
            // The setter does nothing, so Name always follows the speaker's own name.
            protected set { }
        }

        /// <summary>
        /// ミュートがオンかどうか
        /// </summary>
        public bool IsMutingOn
        {
            get { return GetMute(); }
            set { SetMute(value); }
        }

        /// <summary>
        /// 通知コールバック
        /// </summary>
        /// <param name="state">状態</param>
        public override void OnNotifyDataChanged(object state)
        {
            RaisePropertyChanged(() => this.IsMutingOn);
        }

        /// <summary>
        /// ミュートがオンかどうかを取得します。
        /// </summary>
        /// <returns>ミュートがオンかどうか</returns>
        public bool GetMute()
        {
            // Returns false once the speaker has been released by disposal.
            return _speaker != null ? _speaker.MuteEntity.IsMutingOn : false;
        }

        /// <summary>
        /// ミュートのオンオフを設定します。
        /// </summary>
        /// <param name="bOn">ミュートのオンオフ</param>
        public void SetMute(bool bOn)
        {
            if (_speaker == null == true) return;

            // Only a real change updates the entity and sends a request.
            if (_speaker.MuteEntity.IsMutingOn != bOn)
            {
                _speaker.MuteEntity.IsMutingOn = bOn;
                MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.MuteEntity);
            }
        }

        /// <summary>
        /// データをクリアします。
        /// </summary>
        public sealed override void ClearData()
        {
            // No null check, so this is meant for use before disposal.
            _speaker.MuteEntity.SetDefault();
            MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.MuteEntity);
        }

        /// <summary>
        /// シリアライズデータを取得します。
        /// </summary>
        /// <returns>シリアライズデータ</returns>
        public override object SerializeData()
        {
            // Returns the speaker's stored mute configuration object itself, reached through the
            // entity's speaker information.
            return _speaker.MuteEntity.GetSpkInformation().SpkConfigure.SpkMuteConfigure;
        }

        /// <summary>
        /// シリアライズデータを挿入します。
        /// </summary>
        /// <param name="data">シリアライズデータ</param>
        /// <returns>true:成功</returns>
        public override bool PasteData(object data)
        {
            // The as-cast makes any other type, or null, fail with false before the entity is
            // touched.
            var cfg = data as SpkMuteConfigure;
            if (cfg == null == true) return false;

            var result = _speaker.MuteEntity.Copy(cfg);
            // The request is sent whatever Copy returned.
            MainControlProcessor.GetInstance().Interface.RequestByControl(_speaker.MuteEntity);

            return result;
        }
  
        #region プロパティ変更通知

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsMutingOn changes are forwarded. Other MuteEntity properties raise nothing.
            if (e.PropertyName == LinqUtility.GetMemberName(() => _speaker.MuteEntity.IsMutingOn))
            {
                RaisePropertyChanged(() => this.IsMutingOn);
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
                if (_speaker != null == true)
                {
                    // Unsubscribes before the reference is cleared, because the entity cannot be
                    // reached afterwards.
                    _speaker.MuteEntity.UnBindNotifyChanged(this, OnPropertyChanged);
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

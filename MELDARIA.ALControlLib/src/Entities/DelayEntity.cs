/*
 * Exposes a speaker's delay time and delay on/off switch as bindable properties that read and
 * write straight through to the SpkDelayConfigure inside the speaker's project parameters. Nothing
 * is cached: every access looks the configure object up again through the base class's speaker
 * information. When none is found, reads yield 0 or false and writes are dropped. Each successful
 * write, SetDefault or Copy raises a change notice and sets the project's IsEditedForPreset flag,
 * which CommunicationDetailEntity reads when deciding a direction.
 */
using System;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
	/// <summary>
	/// DELAY エンティティクラス
	/// </summary>
	[Serializable]//UnitまるごとPreset保存でdeserializeするためMarking
	sealed public class DelayEntity : ControlEntityBase
    {
	    /// <summary>
		/// Delay に対しての格納用オブジェクト
		/// </summary>
        private readonly Object _syncDelay = new Object();
        
		/// <summary>
		/// IsDelayOn に対しての格納用オブジェクト
		/// </summary>
		private readonly Object _syncIsDelayOn = new Object();

		#region 定数
		public class Constant
		{
			/// <summary>
			///	DELAYデフォルト値
			/// </summary>
			public const UInt16 DELAY_DEFAULT = 0;

			/// <summary>
			///	使用フラグデフォルト値
			/// </summary>
			public const Boolean USE_DEFAULT = false;
		}

        #endregion

        #region プロパティ
        public Int32 Delay
		{
			get
			{
                // Delay and IsDelayOn each have their own lock, so a delay write does not wait on
                // an on/off write; the lock spans only the lookup and the field access.
                lock(_syncDelay)
                {
			        var delayconfigure = GetSpkDelayConfigure ();
                    if(delayconfigure==null){
                     return 0;
                    }

                    return delayconfigure.Delay;
                }
			}
			set
			{
                lock( _syncDelay )
                {
			        var delayconfigure = GetSpkDelayConfigure ();
                    if(delayconfigure==null){
                        return;
                    }

                    // The Int32 is narrowed to UInt16; in an unchecked context 70000 becomes 4464
                    // and -1 becomes 65535.
                    delayconfigure.Delay = (UInt16)value;
                }
				//プロパティ変更通知
				BeginRaisePropertyChanged (() => Delay);
				// Reached only when the write went through; the change notice and edit flag are
				// raised outside the lock.
				MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
			}
		}
		
		public Boolean IsDelayOn
		{
			get
			{
                lock(_syncIsDelayOn)
                {
			        var delayconfigure = GetSpkDelayConfigure ();
                    if(delayconfigure==null){
                     return false;
                    }

                    // Only the stored value 1 counts as on; 0 or any other byte reads as false.
                    return (delayconfigure.Use==1)?true:false;
                }
			}
			set
			{
                lock( _syncIsDelayOn )
                {
			        var delayconfigure = GetSpkDelayConfigure ();
                    if(delayconfigure==null){
                        return;
                    }

                    // Stored as byte 1 for on and 0 for off, matching the getter's test.
                    delayconfigure.Use = (value)?(byte)1:(byte)0;
                }
				//プロパティ変更通知
				BeginRaisePropertyChanged (() => IsDelayOn);
				MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
			}
		}
		#endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// コントロールの種類を指定して初期化する
        /// </summary>
        /// <param name="speaker">ユニット　エンティティクラス</param>
        internal DelayEntity (SpeakerEntity speaker) : base (speaker, ControlType.Delay, 0)
        {
        }

          /// <summary>
        /// コンストラクタ
        /// コントロールの種類を指定して初期化する
        /// </summary>
        /// <param name="stack">スタック エンティティクラス</param>
        /// <param name="speaker">ユニット　エンティティクラス</param>
        internal DelayEntity (StackEntity stack, SpeakerEntity speaker) : base (stack, speaker, ControlType.Delay, 0)
        {
        }
		#endregion

		#region プライベート関数

		/// <summary>
		/// プリセットパラメータの参照渡し
		/// </summary>
		/// <returns>SpkDelayConfigureクラス</returns>
		private SpkDelayConfigure GetSpkDelayConfigure()
		{
			var spkInformation = GetSpkInformation ();
			if (spkInformation == null)
			{
				return null;
			}

			return spkInformation.SpkConfigure.SpkDelayConfigure;
		}
		#endregion
        #region パブリック関数
        /// <summary>
        /// デフォルト値設定
        /// </summary>
        public void SetDefault ()
        {
			var delay_para = GetSpkDelayConfigure ();
			// With no speaker information there is nothing to reset, and no notice or edit flag is
			// raised.
			if (delay_para == null) { return; }
	
			delay_para.SetDefault ();

			BeginRaiseAllPropertyChanged ();
			MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
        }
		
        /// <summary>
        /// コンフィグ情報をコピーする
        /// </summary>
        /// <param name="config">
        /// コピー元 データ構造
        /// </param>
        public Boolean Copy (SpkDelayConfigure config)
        {
            // Returns false without touching anything when the source is null or the speaker has
            // no configure; true means the values were copied and listeners notified.
            if (config == null) {
                return false;
            }

			var delay_para = GetSpkDelayConfigure ();
			if (delay_para == null) { return false; }

			delay_para.Copy (config);

			BeginRaiseAllPropertyChanged ();
			MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;

            return true;
        }
	#endregion
	}
}

/*
 * Exposes a speaker's mute on/off as a bindable property backed by the SpkMuteConfigure in the
 * speaker's SpkInformation, which the base class resolves. Reads and writes of the Mute byte are
 * serialized per entity. The setter and SetDefault raise change notifications for this entity and
 * for the parent stack's IsDspMuteOn. Copy raises this entity's notifications only. Each of these
 * flags the project as edited for presets once a configuration was changed.
 */
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using Livet;
using MELDARIA.WpfLib.Common;
using MELDARIA.ALControlLib.Properties;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
	#region Mute of entity

	/// <summary>
	/// ミュートのエンティティクラスです。
	/// 再生ミュートON/OFFの値とその状態に基づくSPK情報のラインレベルを扱います。
	/// </summary>
	[Serializable]
	public sealed class MuteEntity : ControlEntityBase
	{
		private readonly object _syncIsMutingOn = new object();	//the synchronization object to access to member variable

		/// <summary>
		/// ミュートの状態を取得、設定します。この値はSPK情報のミュート設定と同期しています。
		/// </summary>
		public bool IsMutingOn
		{
			get
			{
				lock (_syncIsMutingOn)
				{
					SpkMuteConfigure config = GetSpkMuteConfigure();
					// No speaker information reads as unmuted, and only a Mute byte of exactly 1
					// counts as on, so a stored 2 also reads false.
					return config == null ? false : config.Mute == 1;
				}
			}
			set
			{
				lock (_syncIsMutingOn)
				{
					SpkMuteConfigure config = GetSpkMuteConfigure();
					if (config == null)
					{
						// Without a configuration the write is dropped: no notification is raised
						// and the project is not marked edited.
						return;
					}
					//IsMutingOnがtrueならMuteをON。falseならOFF
					config.Mute = value ? (byte)1 : (byte)0;
				}

				//変更を通知する
				this.BeginRaisePropertyChanged(() => IsMutingOn);
				// Raised after the lock is released, and the parent stack is notified as well
				// because it exposes IsDspMuteOn.
				Stack.BeginRaisePropertyChanged(() => Stack.IsDspMuteOn);

				// Any mute change that reached a configuration marks the project's preset as
				// edited.
				MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;

			}
		}

		/// <summary>
		/// 本オブジェクトのタイプ別生成子です。
		/// </summary>
		/// <param name="speaker">Entity.SpeakerEntity</param>
		internal MuteEntity(SpeakerEntity speaker)
			: base(speaker, ControlType.Mute, 0)
		{
		}

		/// <summary>
		/// 本オブジェクトのタイプ別生成子です。
		/// </summary>
		/// <param name="stack">親オブジェクト:Entity.StackEntity</param>
		/// <param name="speaker">Entity.SpeakerEntity</param>
		internal MuteEntity(StackEntity stack, SpeakerEntity speaker)
			: base(stack, speaker, ControlType.Mute, 0)
		{
		}

		/// <summary>
		/// 現在の選択スピーカー情報からスピーカー設定を取得します。
		/// </summary>
		/// <returns>スピーカー設定</returns>
		private SpkMuteConfigure GetSpkMuteConfigure()
		{
			// Returns null when the base class finds no speaker information, and each caller
			// treats that as nothing to read or write.
			SpkInformation information = GetSpkInformation();
			if (information == null)
			{
				return null;
			}
			return information.SpkConfigure.SpkMuteConfigure;
		}
		#region public methods

		#region Mute methods

		/// <summary>
		/// SPK情報を初期化します。
		/// </summary>
		public void SetDefault()
		{
			SpkMuteConfigure config = GetSpkMuteConfigure();
			if (config == null)
			{
				return;
			}
			// The configuration is reset before notifications are raised, so listeners read the
			// default value.
			config.SetDefault();

			BeginRaiseAllPropertyChanged();
			Stack.BeginRaisePropertyChanged(() => Stack.IsDspMuteOn);
			MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
		}

		/// <summary>
		/// SPK情報を複製します。
		/// </summary>
		/// <param name="config">コピー元</param>
		/// <returns>コピー成功で真</returns>
		public bool Copy(SpkMuteConfigure config)
		{
			// Fails without side effects when either the source or this speaker's configuration is
			// missing.
			if (config == null)
			{
				return false;
			}
			SpkMuteConfigure dest = GetSpkMuteConfigure();
			if (dest == null)
			{
				return false;
			}
			dest.Copy(config);

			BeginRaiseAllPropertyChanged();
			MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
			return true;
		}
		#endregion
		#endregion
		#region Constant define

		/// <summary>
		/// コントロールエンティティ関連の定数クラスです。
		/// </summary>
		public class Constant
		{
			/// <summary>
			/// Muting初期化値:無し
			/// </summary>
			public const bool MUTE_DEFAULT = false;
		}

		#endregion
	}
	#endregion
}

using System;

namespace MELDARIA.ALControlLib.Common {
	internal static class Enums {
		#region 共通

        internal enum RouteChannelAreaENUM {
            /// <summary> アナログ入力チャンネル </summary>
            AnalogInput = 0,
            /// <summary> CobraNet入力チャンネル </summary>
            CobraNetInput = 1,
            /// <summary> LocalLink入力チャンネル </summary>
            LocalLinkInput = 2,
            /// <summary> マトリックス入力チャンネル </summary>
            MatrixInput = 3,
            /// <summary> プロセッサ入力チャンネル </summary>
            ProcessorInput = 4,
            /// <summary> マトリックス出力チャンネル </summary>
            MatrixOutput = 5,
            /// <summary> CobraNet出力チャンネル </summary>
            CobraNetOutput = 6,
        }


		/// <summary>
		/// スピーカー／グループ音声設定
		/// </summary>
		internal enum SpeakerSecurityTypeENUM {
			/// <summary> メインボリュームミュート </summary>
			Mute		= 0,
			/// <summary> メインボリュームゲイン </summary>
			Gain		= 1,
			/// <summary> LPF／HPF設定 </summary>
			LpfHpf		= 2,
			/// <summary> イコライザ設定 </summary>
			EQ			= 3,
			/// <summary> コンプレッサ設定 </summary>
			Comp		= 4,
			/// <summary> 帯域別コンプレッサー設定</summary>
			BandComp	= 5,
            /// <summary> ディレイ設定 </summary>
            Delay       = 6,
			/// <summary> 要素数 </summary>
			Num			= 7,
		}

        /// <summary>
        /// 同期転送フィルタ種別
        /// </summary>
        internal enum SyncFilterENUM {
            /// <summary> ミュート </summary>
            Mute = 0,
            /// <summary> ゲイン </summary>
            Gain = 1,
            /// <summary> LPF／HPF設定 </summary>
            Pf = 2,
            /// <summary> イコライザ設定 </summary>
            Eq = 3,
            /// <summary> コンプレッサ設定 </summary>
            Comp = 4,
            /// <summary> 帯域別コンプレッサ設定 </summary>
            Fcomp = 5,
            /// <summary> ディレイ設定 </summary>
            Delay = 6,
        }


		/// <summary>
		/// スピーカー／グループ音声設定 帯域別コンプレッサ配列オフセット
		/// </summary>
		internal enum SpkFilterBandOffsetENUM {
			/// <summary>
			/// Index offsets into band-split arrays; NUM is the array length, 2.
			/// </summary>
			LF	= 0,
			HF	= 1,
			NUM	= 2, 
		}

		/// <summary>
		/// スピーカー／グループ音声設定 LPF／HPF配列オフセット
		/// </summary>
		internal enum SpkFilterPfOffsetENUM {
			/// <summary>
			/// Offsets into the LPF/HPF array; NUM gives the length, 4.
			/// </summary>
			LPF		= 0,
			LPF2	= 1,
			HPF		= 2,
			HFP2	= 3,
			NUM		= 4,
		}


		/// <summary>
		/// Type:CONNECTED／UNCONNECTED
		/// </summary>
		internal enum LogOperationTypeENUM {
			/// <summary>
			/// Starts at 1, so 0 is not an operation type; SyncPresetToPc was added after the
			/// disconnect value as 13.
			/// </summary>
			LoadProject			= 1,
			SaveProject			= 2,
			ChangePreset		= 3,
			LoadPreset			= 4,
			StorePreset			= 5,
			SyncPreset			= 6,
			AddStack			= 7,
			RemoveStack			= 8,
			ChangeStack			= 9,
			MoveStack			= 10,
			OperationConnect	= 11,
			OperatoinDisconnect = 12,
            SyncPresetToPc      = 13,
		}


		#region セキュリティレベル
		
		/// <summary>
		/// セキュリティレベル定義
		/// </summary>
		internal enum SecurityLevelENUM {
			/// <summary>
			/// Ordered so a higher number is a higher level.
			/// </summary>
			Off		= 0,
			Low		= 1,
			Mid		= 2,
			High	= 3,
		}

		/// <summary>
		/// セキュリティユーザ種別
		/// </summary>
		internal enum SecurityUserTypeENUM {
			/// <summary>
			/// Admin is 255 rather than following Operator, so values are not contiguous.
			/// </summary>
			Operator	= 0,
			Admin		= 255,
		}
		#endregion

        internal enum InputGainENUM : byte {
            /// <summary>
            /// Each step is 6 dB: value n means n×6 dB, e.g. 0x02 is 12 dB.
            /// </summary>
            Gain0dB = 0x00,
            Gain6dB = 0x01,
            Gain12dB = 0x02,
        }

        internal enum PowerOnMemoryPresetNumberENUM {
            /// <summary>
            /// 0xFF selects the last preset in place of a preset number.
            /// </summary>
            LastPreset=0xFF,
        }

		internal enum FwUpdateModeENUM {
			UserMode	= 0x00,
			/// <summary>
			/// Only 0x00 and 0xFF are defined; other bytes map to no named mode.
			/// </summary>
			FactoryMode = 0xFF,
		}

        internal enum ImpedimentModeENUM {
			/// <summary>
			/// 0x00 means an impediment occurred and 0xFF that it recovered.
			/// </summary>
			Occur		= 0x00,
			Recovery	= 0xFF,
        }


		internal enum FwCheckBinaryModeENUM {
			/// <summary>バイナリチェック実行中</summary>
			CheckingNow=0x00,
			/// <summary>バイナリチェック正常終了</summary>
			CheckComplete_OK=0x01,
			/// <summary>バイナリチェック異常終了</summary>
			CheckComplete_NG=0x02,
			/// <summary>異常処理発生</summary>
			FatalError=0xFF,
		};

		internal enum FwCheckFlushModeENUM {
			/// <summary>フラッシュ中</summary>
			FlushingNow=0x00,
			/// <summary>フラッシュ正常終了</summary>
			FlushComplete_OK=0x01,
			/// <summary>フラッシュ CRCエラー</summary>
			FlushComplete_NG=0x02,
			/// <summary>異常処理発生</summary>
			FatalError=0xFF
		};

		/// <summary>
		/// Rx ports take 0 to 3 and Tx follows as 4.
		/// </summary>
		internal enum CobraPhysicalENUM {
			RxA = 0x00,	///< CobraNetポート種別：Rx A
			RxB = 0x01,	///< CobraNetポート種別：Rx B
			RxC = 0x02,	///< CobraNetポート種別：Rx C
			RxD = 0x03,	///< CobraNetポート種別：Rx D
			Tx  = 0x04,	///< CobraNetポート種別：Tx
		}

		#region システム障害
		
		/// <summary>
		/// 障害発生種別
		/// </summary>
		/// <remarks>
		/// 装置異常判断のためのしきい値(0~254)は装置異常処理プログラムに記載する
		/// </remarks>
		internal enum ImpedimentTypeENUM {
			/// <summary>温度異常発生(1)</summary>
			Temperature			= 0x01,
			/// <summary>OVERCURRENT異常発生(2)</summary>
			OverCurrent			= 0x02,
			/// <summary>電源VCC2監視値範囲外(3)</summary>
			PowerVcc			= 0x03,
			/// <summary>CobraNetDSP異常発生(4)</summary>
			CobraDSP			= 0x04,
			/// <summary>DSP異常発生(5)</summary>
			DSP					= 0x05,
			/// <summary>FaultIN異常発生(6)</summary>
			FaultIN				= 0x06,
			/// <summary>CobraNetネットワーク異常発生(7)</summary>
			Nwk					= 0x07,
		};
		#endregion


		#region ネットワーク状態
		
		/// <summary>
		/// ネットワーク状態(Connected/Unconnected)
		/// </summary>
		internal enum TcpNetworkStatusENUM {
			/// <summary>OFFLINE</summary>
			OFFLINE  = 0x0,
			/// <summary>ONLINE </summary>
			ONLINE	= 0x1
		}
		#endregion


		#endregion

    }


}

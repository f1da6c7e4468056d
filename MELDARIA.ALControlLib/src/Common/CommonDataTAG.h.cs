using System;

namespace MELDARIA.ALControlLib.Common {
	/// <summary>
	/// CobraNet Bundle情報要素
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	public struct RouteCobraBundleTAG {
		/// <summary>Bundle送信有無 送信有：0x1 送信無：0x0</summary>
		public byte _enable;
		/// <summary>RXチャンネル(Num分確保)</summary>
		public ushort[] _rx;
		/// <summary>TXチャンネル</summary>
		public ushort _tx;
	}


	/// <summary>
	/// CobraNet Bundle情報管理構造体
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	public struct RouteCobraBundleConfigureTAG {
		/// <summary>
		/// Sent as 0x1 to transmit and 0x0 not to transmit.
		/// </summary>
		public byte _enable;	///< Bundle送信有無 送信有：0x1 送信無：0x0
		/// <summary>
		/// Holds a CobraPhysicalENUM value.
		/// </summary>
		public byte _physical;	///< 使用物理ポート
		public ushort _bundleNo;///< Bundle番号
	}


	/// <summary>
	/// 入力チャンネルステータス
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	public struct RouteInputSelecctorTAG {
		public byte _physical;	///< 物理ポート
		public byte _ch;		///< 物理ポート内のCH番号
		/// <summary>
		/// Holds an InputGainENUM byte rather than decibels.
		/// </summary>
		public byte _gain;		///< ゲイン(0dB: InputGainENUM.Gain0dB / 6dB: InputGainENUM.Gain6dB / 12dB: InputGainENUM.Gain12dB)
	}

	/// <summary>
	/// 出力チャンネルステータス
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	public struct RouteOutputSelecctorTAG {
		public byte _enable;	///< CobraNet出力 送信有：0x1 送信無：0x0
		public byte _physical;	///< 物理ポート
	}

	/// <summary>
	/// CobraNetチャンネルセルセレクタ
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	public struct RouteCobraSelectorTAG {
		/// <summary>
		/// Sent as 0x1 for in use and 0x0 for unused.
		/// </summary>
		public byte _enable;	///< CobraNetセル使用有無 使用有：0x1 使用無：0x0
		public byte _physicalNo;///< 物理ポート番号
		public byte _bundleCh;	///< Bundle情報内のチャンネル番号
	}

	/// <summary>
	/// スピーカー情報要素
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	public struct ControlSpeakerParamTAG {
		public ushort attr1;
		public ushort attr2;
		public ushort attr3;
		public uint iattr1;
		public uint iattr2;
		public ulong ulattr;
	}

	/// <summary>
	/// ミキサーオートミックス設定
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	[Serializable]
	public struct MixerAutoMixCfgTAG {
		public byte _filter;	///< ルートコブラフィルタ出力有効フラグ
	}

	/// <summary>
	/// ミキサーフェーダー設定
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	[Serializable]
	public struct MixerFaderCfgTAG {
		public byte _group;		///< フェーダーグループ番号
		/// <summary>
		/// Value in 0.1 dB steps: -60 means -6.0 dB.
		/// </summary>
		public short _fader;	///< フェーダー値 Unit:0.1dB
		/// <summary>
		/// Value in 0.1 dB steps: 30 means +3.0 dB.
		/// </summary>
		public short _grtrim;	///< グループトリム値 Unit:0.1dB
		/// <summary>
		/// 0x1 turns route gain on and 0x0 turns it off.
		/// </summary>
		public byte _use;		///< 動作モード ルートゲイン有効:0x1 ルートゲイン無効:0x0
	}

	/// <summary>
	/// ミキサーゲート設定
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	[Serializable]
	public struct MixerGateCfgTAG {
		/// <summary>
		/// Tenths of a dB: -400 is -40.0 dB.
		/// </summary>
		public short _thresh;		///< しきい値 Unit:0.1dB
		public short _hystersis;	///< ヒステリシス Unit:0.1dB
		public short _depth;		///< ゲート深さ Unit:0.1dB
		public byte _hold;			///< ホールド時間
		/// <summary>
		/// Tenths of a second: 5 is 0.5 s.
		/// </summary>
		public byte _atack;			///< アタック時間 Unit:0.1s
		/// <summary>
		/// Tenths of a second: 20 is 2.0 s.
		/// </summary>
		public byte _release;		///< リリース時間 Unit:0.1s
		public byte _use;			///< 動作モード エンベロープ有効:0x1 エンベロープ無効:0x0
	}

	/// <summary>
	/// ミキサーマトリクス設定
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	[Serializable]
	public struct MixerMatrixCfgTAG {
		/// <summary>
		/// Tenths of a dB: -120 is -12.0 dB; short covers about ±3276.7 dB.
		/// </summary>
		public short _gain;		///< ゲイン Unit:0.1dB
		public byte _use;		///< 動作モード ルート有効:0x1 ルート無効:0x0
	}

	/// <summary>
	/// ミキサーダッカー設定
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	[Serializable]
	public struct MixerDuckerCfgTAG {
		public short _thresh;	///< しきい値 Unit:0.1dB
		/// <summary>
		/// Also in 0.1 dB units, like the other level fields here.
		/// </summary>
		public short _priority;	///< 優先度 Unit:0.1dB
		public short _depth;	///< リダクション量 Unit:0.1dB
		/// <summary>
		/// Tenths of a second, so a byte reaches at most 25.5 s.
		/// </summary>
		public byte _atack;		///< アタック時間 Unit:0.1s
		public byte _release;	///< リリース時間 Unit:0.1s
		public byte _use;		///< 動作モード アクティブ:0x1 非アクティブ:0x0
	}

	/// <summary>
	/// 温度取得係数格納用構造体
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	public struct SoundVerocityParameterTAG {
		public double celsius_temperature;
		public double offset;
		public double coef;
	}



	/// <summary>
	/// Mapサイズ／オフセット要素
	/// </summary>
	/// <remarks>[out]フィールドはSend時のサイズ保障のため使用する</remarks>
	public struct ContentsSizeTAG {
		public ulong height;
		public ulong width;
	}

	/// <summary>
	/// マップデータの横方向スクロール設定用構造体
	/// </summary>
	public struct MapContentsSizeTAG {
        /// <summary>
        /// ズームレベルスライダーY座標へのオフセット値
        /// </summary>
        public ulong y_offset;

		/// <summary>
		/// ScrollViewer.Contentに表示するマップのサイズ
		/// </summary>
		public ContentsSizeTAG MapSize;
    }

}

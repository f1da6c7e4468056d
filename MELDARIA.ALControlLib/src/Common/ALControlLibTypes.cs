using System;

namespace MELDARIA.ALControlLib.Common
{
    /// <summary>
    /// システム周波数特性シミュレーション - スピーカユニット内容物寸法情報
    /// </summary>
    public struct SpeakerUnitContentsParameterTAG
    {
        /// <summary>
        /// All lengths and offsets in the simulation structures are in micrometres, so 1 mm is
        /// stored as 1000.
        /// </summary>
        public long driver_units_distance;          // ツイータ-ウーファ距離 単位：[um]
        public SteeringSimulationCoordinateTAG FrontTopOffset;                // 前面上段スピーカの座標オフセット値 単位：[um]
        public SteeringSimulationCoordinateTAG FrontBottomOffset;                // 前面下段スピーカの座標オフセット値 単位：[um]
        public SteeringSimulationCoordinateTAG BackTopOffset;                // 背面上段スピーカの座標オフセット値 単位：[um]
        public SteeringSimulationCoordinateTAG BackBottomOffset;                // 背面下段スピーカの座標オフセット値 単位：[um]
    }
    /// <summary>
    /// DMP_CMD_COMP:Comp（コンプレッサ/リミッタ）設定情報 構造体
    /// </summary>
    [Serializable]
    public struct SpkBandCompCfgTAG
    {
        /// <summary>
        /// Only bits 0-18 carry the frequency, in 0.1 Hz steps. For example, 1 kHz is stored as
        /// 10000, and the largest value fits in 19 bits.
        /// </summary>
        public int _freq;                   //!< [31:19] 使用不可 [ 18:0 ] Cutoff周波数 0.1Hz単位
        public byte _type;                   //!< COMPENSATION_TYPE_COMP / COMPENSATION_TYPE_LIMITER
        public short _thresh;                   //!< Compression threshold (dB) #-100.0...0.0
        public byte _ratio;                   //!< (n:1) Compression ratio #1.5:1...30.0:1
        public byte _kneetype;                  //!< Knee Type0/1/2/3=HARD/SOFT/MEDIUM/HIGH
        public byte _attack;                   //!< Attack time (mS) #0.1ms...1000.0ms
        public byte _release;                  //!< Release time (mS) #50ms...3000ms
        public short _gain;                   //!< Compressor output gain (dB) #0.0~36dB
        public byte _use;                    //!< 使用有無設定 OFF/ON
    }

    /// <summary>
    /// DMP_CMD_COMP:Comp（コンプレッサ/リミッタ）設定情報 構造体
    /// </summary>
    [Serializable]
    public struct SpkCompCfgTAG
    {
        public byte _type;                   //!< COMPENSATION_TYPE_COMP / COMPENSATION_TYPE_LIMITER
        public short _thresh;                   //!< Compression threshold (dB) #-100.0...0.0
        public byte _ratio;                   //!< (n:1) Compression ratio #1.5:1...30.0:1
        public byte _kneetype;                  //!< Knee Type0/1/2/3=HARD/SOFT/MEDIUM/HIGH
        public byte _attack;                   //!< Attack time (mS) #0.1ms...1000.0ms
        public byte _release;                  //!< Release time (mS) #50ms...3000ms
        public short _gain;                   //!< Compressor output gain (dB) #0.0~36dB
        public byte _use;                    //!< 使用有無設定 OFF/ON

    }

    /// <summary>
    /// DMP_CMD_DELAY:Delay（ディレイ）設定情報 構造体
    /// </summary>
    [Serializable]
    public struct SpkDelayCfgTAG
    {
        /// <summary>
        /// The delay is a count of 0.05 ms steps. For example, 20.00 ms is stored as 400.
        /// </summary>
        public ushort _delay;        // 0.00(ms) - 20.00(ms) step:0.05ms
        public byte _use;               // 使用有無設定 OFF/ON
    }

    /// <summary>
    /// DMP_CMD_EQ:Eq（イコライザ）設定情報 構造体
    /// </summary>
    [Serializable]
    public struct SpkEqCfgTAG
    {
        public byte _type;       // Eq Type0/1/2=Off/Hpf/Lpf
        public int _freq;       // Cutoff周波数 0.1Hz単位
        /// <summary>
        /// The gain is stored in 0.1 dB units, so -18.0 dB is stored as -180.
        /// </summary>
        public short _gain;       // ゲイン -18.0Db - +18.0Db 0.1Db単位
        public byte _qindex;      // Qindex
        public byte _use;          // 使用有無設定 OFF/ON
    }

    /// <summary>
    /// DMP_CMD_LPF:Lpf（ローパスフィルタ）設定情報 構造体
    /// </summary>
    [Serializable]
    public struct SpkFilterCfgTAG
    {
        public byte _type;   // filter type 0/1/2/3=PEQ/BW12db/BW24dB/LR24dB
        public int _freq;   // Cutoff周波数 0.1Hz単位
        public byte _qindex1;  // Qindex1 filter type 0/1/2=PEQ/BW12db/LR24dB
        public byte _qindex2;  // Qindex2 filter type 0/1/2=PEQ/BW12db/LR24dB
        public byte _use;      // 使用有無設定 OFF/ON
    }

    /// <summary>
    /// DMP_CMD_GAIN:Gain（ゲイン）設定情報 構造体
    /// </summary>
    [Serializable]
    public struct SpkGainCfgTAG
    {
        /// <summary>
        /// The gain is in 0.1 dB units, so -48.0 dB is stored as -480. The upper limit depends on
        /// the model: 18 dB for MT and 12 dB for MS.
        /// </summary>
        public short _gain;       // ゲイン -48.0[dB]-18[db](MT) -48.0[dB]-12[db](MS):0.1[dB]
        public byte _polarity;  // 極性切替
    }

    /// <summary>
    /// DMP_CMD_GROUP:Group Member（所属グループ番号）設定情報 構造体
    /// </summary>
    [Serializable]
    public struct SpkGroupCfgTAG
    {
        public ushort _id;         // グループID 
        public byte _no;        //!< グループ番号
    }

    /// <summary>
    /// DMP_CMD_MUTE:Mute（ミュート）設定情報 構造体
    /// </summary>
    [Serializable]
    public struct SpkMuteCfgTAG
    {
        public byte _mute;   // 使用有無設定 OFF/ON
    }

    /// <summary>
    /// DMP_CMD_SECURITY:Security（セキュリティ機能）設定情報 構造体
    /// </summary>
    [Serializable]
    public struct SpkSecurityCfgTAG
    {
        public ushort _id;            // セキュリティID
        // 機能レベル（設定情報）  bit定義
        // bit12-15 未使用
        // bit10-11:HPF/LPF on/off
        // bit8-9 :gain on/off
        // bit6-7 :mute on/off
        // bit4-5 :EQ on/off
        // bit2-3 :Comp未使用
        // bit0-1 :MUTE all on/off

        public ushort _security;
    }

    /// <summary>
    /// COMP:（コンプレッサ/リミッタ）設定情報 構造体
    /// </summary>
    public struct SpkSteeringCompCfgTAG
    {
        public short _thresh; // Compression threshold (dB) #-100.0...0.0
        public byte _ratio; // (n:1) Compression ratio #1.5:1...30.0:1
        public byte _kneetype; // Knee Type0/1/2/3=HARD/SOFT/MEDIUM/HIGH
        public byte _attack; // Attack time (mS) #0.1ms...1000.0ms
        public byte _release; // Release time (mS) #50ms...3000ms
        public short _gain; // Compressor output gain (dB) #0.0~36dB
        public byte _use; // 使用有無設定 OFF/ON
    };

    /// <summary>
    /// DELAY:Delay（ディレイ）設定情報 構造体
    /// </summary>
    public struct SpkSteeringDelayCfgTAG
    {
        public ushort _delay; //!< 0.00(ms) - 20.00(ms) step:0.05ms
    };

    /// <summary>
    /// Eq:Eq（イコライザ）設定情報 構造体
    /// </summary>
    public struct SpkSteeringEqCfgTAG
    {
        public byte _type; // Eq Type0/1/2=Off/Hpf/Lpf
        public int _freq; // Cutoff周波数 0.1Hz単位
        public short _gain; // ゲイン -18.0Db - +18.0Db 0.1Db単位
        public byte _qindex; // Qindex
        public byte _use; // 使用有無設定 OFF/ON
    };

    /// <summary>
    /// FILTER:Filter（ローパスフィルタ）設定情報 構造体
    /// </summary>
    public struct SpkSteeringFilterCfgTAG
    {
        /// <summary>
        /// The length of the coefficient array is not fixed by this struct.
        /// </summary>
        public float[] _fircoeff;
    };

    /// <summary>
    /// GAIN:Gain（ゲイン）設定情報 構造体
    /// </summary>
    public struct SpkSteeringGainCfgTAG
    {
        public short _gain; // ゲイン -48.0[dB]-18[db](MT) -48.0[dB]-12[db](MS):0.1[dB]
    };

    /// <summary>
    /// COBRANET設定情報パラメータ — CTRL_TYPE_COBRANET_CFG_COMMON によって更新される
    /// </summary>
    public struct StaticCobraConfigureTAG
    {
        public byte _latency;    //!< レイテンシ CobraNet UIPage2参照
        public byte _resolution; //!< 分解能（ビット深度） CobraNet UIPage2参照
        public byte _priority;   //!< 予約フィルタ

    }

    /// <summary>
    /// POWER ON MEMORY設定情報パラメータ — CTRL_TYPE_POWERON_MEMORY によって更新される
    /// </summary>
    public struct StaticPowerOnMemoryTAG
    {
        public byte _startUpPreset; //!< パワーオン時に再生するプリセット
    }
    
    /// <summary>
    /// システム周波数特性シミュレーション - 視聴者座標プロパティ
    /// </summary>
    public struct SteeringEnvAudienceTAG
    {
        public long x_pos;                          // X 座標位置 単位：[μm]
        public long y_pos;                          // Y 座標位置 単位：[μm]
        public long x_vec;                          // X 座標向き 単位：[μm]
        public long y_vec;                          // Y 座標向き 単位：[μm]
        public byte _use;                                    // 使用有無設定
    }

    /// <summary>
    /// システム周波数特性シミュレーション - 空間プロパティ
    /// </summary>
    public struct SteeringEnvSpaceTAG
    {
        public long _width;                         // 空間の幅 単位：[μm]
    }

    /// <summary>
    /// システム周波数特性シミュレーション - ユニット設置情報
    /// </summary>
    public struct SteeringEnvStackTAG
    {
        public byte base_point;                         // 開始位置基点
        public long x_pos;                          // X 座標位置 単位：[μm]
        public long y_pos;                          // Y 座標位置 単位：[μm]
        public long angle;                          // X 座標向き 単位：[μm]
    }
    /// <summary>
    /// システム周波数特性シミュレーション - アングル情報
    /// </summary>
    public struct SteeringSimulationAngleTAG
    {
        public int step;                      // ステップ数 単位： 度
        public int start;                     // 開始角度 単位：[度]
        public int end;                       // 終了角度 単位：[度]
    } 
    
    /// <summary>
    /// システム周波数特性シミュレーション - 演算情報
    /// </summary>
    public struct SteeringSimulationArithmeticTAG
    {
        public int freq_count;                      // シミュレーション周波数数
        public int angle_count;                     // シミュレーション角度数
        public double[] freqs;                      // 各周波数のシミュレーション結果を格納する配列
        /// <summary>
        /// Each array is indexed by angle and then frequency, with sizes set by angle_count and
        /// freq_count.
        /// </summary>
        public double[,] mags;                      // 角度、周波数で演算されたデータ配列 ※シミュレーション画面の出力データ
        public double[,] phases;                    // 角度、周波数で演算された位相データ配列
    }
    /// <summary>
    /// システム周波数特性シミュレーション - 実寸表示係数情報
    /// </summary>
    public struct SteeringSimulationCoefTAG
    {
        public double pixelPerMilliMeter;           // ユニット実寸とシミュレーション画面表示との変換係数
    }

    /// <summary>
    /// システム周波数特性シミュレーション - 演算情報
    /// </summary>
    public struct SteeringSimulationConfigureTAG
    {
        public SteeringEnvSpaceTAG space;                           // 演算する空間
        public SteeringEnvStackTAG stack;                           // 演算対象のユニット
        public SteeringEnvAudienceTAG audience1;                     // 視聴者１
        public SteeringEnvAudienceTAG audience2;                     // 視聴者２
        public byte is_auto_simulation;        // 完全自動設定 0:無効 1:有効
        public SteeringBeamTAG beam1;                               // 視聴者１ ビームステアリング ビーム情報
        public SteeringBeamTAG beam2;                               // 視聴者２ ビームステアリング ビーム情報
    }

    /// <summary>
    /// システム周波数特性シミュレーション - 座標
    /// </summary>
    public struct SteeringSimulationCoordinateTAG
    {
        public long x_pos;                  // X 座標 単位：[um]
        public long y_pos;                  // Y 座標 単位：[um]
    }

    /// <summary>
    /// システム周波数特性シミュレーション - 周波数情報
    /// </summary>
    public struct SteeringSimulationFrequencyTAG
    {
        public int count;                      // ステップ数
        public int start;                      // 開始周波数 単位：[Hz]
        public int end;                        // 終了周波数 単位：[Hz]
    }

    /// <summary>
    /// システム周波数特性シミュレーション - その他情報
    /// </summary>
    public struct SteeringSimulationMiscTAG
    {
        public double max_spl;			            // 最大音圧値
        public double distance_measure;  	        // 最大音圧測定距離
        public int octave_band;			            // 1/1 Octave or 1/3 Octave
    }

    /// <summary>
    /// システム周波数特性シミュレーション - パラメータ情報
    /// </summary>
    public struct SteeringSimulationParameterTAG
    {
        /// <summary>
        /// The shape must fit within 1100 mm wide by 1100 mm high.
        /// </summary>
        public ContentsSizeTAG SpeakerUnitSize;                 // 横1100mm×高さ1100mmに収まるスピーカユニットの図形サイズ情報
        /// <summary>
        /// The map must fit within 800 mm wide by 600 mm high.
        /// </summary>
        public MapContentsSizeTAG MapSize;                      // 横800mm×高さ600mmに収まる地図情報
        public SpeakerUnitContentsParameterTAG SpeakerUnitDetailParam; // スピーカユニットの内容物 寸法情報
        public SoundVerocityParameterTAG SoundVerocityParam;    // 周波数特性演算用パラメータ
        public SteeringSimulationMiscTAG MiscParam;             // その他情報
        public SteeringSimulationFrequencyTAG FreqParam;        // 周波数情報
        public SteeringSimulationAngleTAG AngleParam;           // 角度情報
        public SteeringSimulationArithmeticTAG ArithmetricParam;// 計算結果情報
    }
}

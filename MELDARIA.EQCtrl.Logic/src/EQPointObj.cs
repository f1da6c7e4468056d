/*
 * Represents one filter point of a speaker (an EQ, LPF/HPF or crossover entry), checking edits,
 * storing them in the point's entity and recomputing its filter coefficients. The entity holds
 * frequency as hertz times 10000 and gain as decibels times 10. Get methods convert these to
 * doubles and SetData methods convert them back, sending each change to the main control
 * processor. Public setters clamp to per-type ranges in tbMinPara and tbMaxPara and round before
 * writing, then call Recalc, which raises SubCoef, recalculates m_eqCoef and raises AddCoef.
 * Entity change notifications return through OnPropertyChanged, which recalculates and raises the
 * matching display properties.
 */
using System;
using System.ComponentModel;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.CommonLib.Linq;
using MELDARIA.D2K.Data;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// Keeps no copy of the point's values: every getter reads _entity on each call. A null _entity
    /// (a point constructed without a speaker, or one already disposed) makes the getters fall back
    /// to type value 0, 1000 Hz, 0 dB, Q index 0, alpha index 0 and filter off.
    /// </summary>
    public class EQPointObj : ALControlBase
    {
        /// <summary> 係数追加イベント </summary>
        public event EventHandler AddCoef;

        /// <summary> 係数集計イベント </summary>
        public event EventHandler SubCoef;

        /// <summary>
        /// When set, ProtectionLevel reads and writes go to this object instead of the base class
        /// storage, so the point shares its parent control's protection level.
        /// </summary>
        public ALControlBase Parent { get; set; }

        #region IDataItem メンバ

        /// <summary>
        /// Sealed so derived points cannot change the delegation. With Parent null, the base value
        /// is read and stored. Otherwise both get and set pass through to Parent, and the base
        /// value is not written while a parent is attached.
        /// </summary>
        public sealed override D2K.Data.ProtectionLevel ProtectionLevel
        {
            get
            {
                return Parent == null ? base.ProtectionLevel : this.Parent.ProtectionLevel;
            }
            set
            {
                if (this.Parent == null)
                {
                    base.ProtectionLevel = value;
                }
                else
                {
                    this.Parent.ProtectionLevel = value;
                }
            }
        }

        #endregion IDataItem メンバ

        /// <summary>
        /// One row of the per-type tables: frequency in hertz, gain in decibels and a Q index. In
        /// tbInitPara the Q index is the default chosen by SetFilterType(int); in tbMinPara and
        /// tbMaxPara it is the lower and upper bound that SetQIndex clamps to. Lookups index these
        /// tables by the integer filter type and never read nType, so a row's position is what ties
        /// it to a type.
        /// </summary>
        public struct EQPARAM
        {
            public FILTERKIND nType;
            public double dFreq;
            public double dGain;
            public int nQIndex;
            public EQPARAM(FILTERKIND nType, double dFreq, double dGain, int nQIndex)
            {
                this.nType = nType;
                this.dFreq = dFreq;
                this.dGain = dGain;
                this.nQIndex = nQIndex;
            }
        }

        /// <summary>
        /// Created by CreateEQCoef, recalculated from GetEQParam by CalcCoef on every Recalc, and
        /// read by callers only through ApplyCoef.
        /// </summary>
        protected EQCoef m_eqCoef;       // 係数クラス
        /// <summary>
        /// The constructor loads these two limits from the application entity's EQFreqMin and
        /// EQFreqMax, and SetMinFreq and SetMaxFreq later keep them inside that range and round
        /// them finely. SetFreqGain clamps against the per-type tables, not against these fields.
        /// </summary>
        protected double m_dMinFreq;     // 最小周波数[20.0Hz]
        protected double m_dMaxFreq;     // 最大周波数[20000.0Hz]
        /// <summary>
        /// Counter behind EQValue. The constructor resets it to 0, and each read of EQValue
        /// increments it.
        /// </summary>
        protected UInt32 m_nEQValueCount;

        /// <summary> 編集可能フラグ </summary>
        private bool m_bEditEnabled;

        /// <summary> フィルター初期パラメータ </summary>
        protected static readonly EQPARAM[] tbInitPara = {
												  new EQPARAM(FILTERKIND.Thru,    1000.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.PEQ,     1000.0, 0.0, 80),
												  new EQPARAM(FILTERKIND.HPF6,     100.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.LPF6,   10000.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.HPF12,    100.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.LPF12,  10000.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.LoAttBst, 500.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.HiAttBst,6000.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.APF,     1000.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.Notch,   1000.0, 0.0, 88),
												  new EQPARAM(FILTERKIND.HornEQ, 20000.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.Gain,    1000.0, 0.0, 0 ),
												  new EQPARAM(FILTERKIND.Delay,   1000.0, 0.0, 0 ),
											  };

        /// <summary>
        /// 最小値配列
        /// </summary>
        protected static readonly EQPARAM[] tbMinPara = {
												 new EQPARAM(FILTERKIND.Thru,       1000.0,   0.0, 0 ),
												 new EQPARAM(FILTERKIND.PEQ,          20.0, -15.0, 0 ),
												 new EQPARAM(FILTERKIND.HPF6,         20.0,   0.0, 0 ),
												 new EQPARAM(FILTERKIND.LPF6,         20.0,   0.0, 0 ),
												 new EQPARAM(FILTERKIND.HPF12,        20.0,   0.0, 0 ),
												 new EQPARAM(FILTERKIND.LPF12,        20.0,   0.0, 0 ),
												 new EQPARAM(FILTERKIND.LoAttBst,     20.0, -15.0, 0 ),
												 new EQPARAM(FILTERKIND.HiAttBst,   6000.0, -15.0, 0 ),
												 new EQPARAM(FILTERKIND.APF,          20.0,   0.0, 0 ),
												 new EQPARAM(FILTERKIND.Notch,        20.0,   0.0, 88),
												 new EQPARAM(FILTERKIND.HornEQ,   20000.0,   0.0, 0 ),
												 new EQPARAM(FILTERKIND.Gain,         20.0, -15.0, 0 ),
												 new EQPARAM(FILTERKIND.Delay,        20.0, -18.0, 0 ),//他と符号を合わせるため
											 };

        /// <summary>
        /// 最大値配列
        /// </summary>
        protected static readonly EQPARAM[] tbMaxPara = {
												 new EQPARAM( FILTERKIND.Thru,     1000.0,  0.0, 95),
												 new EQPARAM( FILTERKIND.PEQ,     20000.0, 15.0, 95),
												 new EQPARAM( FILTERKIND.HPF6,    20000.0,  0.0, 50),
												 new EQPARAM( FILTERKIND.LPF6,    20000.0,  0.0, 50),
												 new EQPARAM( FILTERKIND.HPF12,   20000.0,  0.0, 50),
												 new EQPARAM( FILTERKIND.LPF12,   20000.0,  0.0, 50),
												 new EQPARAM( FILTERKIND.LoAttBst,  500.0, 15.0, 0 ),
												 new EQPARAM( FILTERKIND.HiAttBst,20000.0, 15.0, 0 ),
												 new EQPARAM( FILTERKIND.APF,     20000.0,  0.0, 95),
												 new EQPARAM( FILTERKIND.Notch,   20000.0,  0.0, 95),
												 new EQPARAM( FILTERKIND.HornEQ,  20000.0, 18.0, 0 ),
												 new EQPARAM( FILTERKIND.Gain,    20000.0, 15.0, 0 ),
												 new EQPARAM( FILTERKIND.Delay,   20000.0, 18.0, 0 ),//他と符号を合わせるため
											 };

        /// <summary>
        /// フィルタ名称配列
        /// </summary>
        protected static readonly String[] tbTypeName = {
													"Through",     //0
													"PEQ",     //1
													"HPF (6 dB)",  //2
													"LPF (6 dB)",  //3
													"HPF (12 dB)", //4
													"LPF (12 dB)", //5
													"Low Shelving",//6
													"High Shelving",//7
													"All Pass",    //8
													"Notch",       //9
                                                    "Horn EQ",       //10
													"Gain",       //11
												};

        #region 初期値

        /// <summary> アルファデフォルトテーブル </summary>
        protected static readonly double[] tbAlphaValue = {
													  1.0,
													  1.0,
													  1.2742,
													  1.32475,
													  1.43241,
													  1.44993,
													  1.60594,
											  };

        #endregion 初期値

        #region Q, BW 初期値

        /// <summary> デフォルトQテーブル </summary>
        protected static readonly double[] tbFineQ = {
													   .266666667,   // 60    
                                                       .275573025,   // 61    
                                                       .284849038,   // 62    
                                                       .294517043,   // 63    
                                                       .304601367,   // 64    
                                                       .315128559,   // 65    
                                                       .326127664,   // 66    
                                                       .337630523,   // 67    
                                                       .349672132,   // 68    
                                                       .362291044,   // 69    
                                                       .375529846,   // 70    
                                                       .389435707,   // 71    
                                                       .404061018,   // 72    
                                                       .419464143,   // 73    
                                                       .435710304,   // 74    
                                                       .452872625,   // 75    
                                                       .47103337,    // 76    
                                                       .49028543,    // 77    
                                                       .510734093,   // 78    
                                                       .532499194,   // 79    
                                                       .555717721,   // 80    
                                                       .580546993,   // 81    
                                                       .607168585,   // 82    
                                                       .635793184,   // 83    
                                                       .666666667,   // 84    
                                                       .683035041,   // 85    
                                                       .700077754,   // 86    
                                                       .717839187,   // 87    
                                                       .736367764,   // 88    
                                                       .755716421,   // 89    
                                                       .775943143,   // 90    
                                                       .79711158,    // 91    
                                                       .819291757,   // 92    
                                                       .84256089,    // 93    
                                                       .867004333,   // 94    
                                                       .892716679,   // 95    
                                                       .919803042,   // 96    
                                                       .948380561,   // 97    
                                                       .97858017,    // 98    
                                                       1.010548687,  // 99    
                                                       1.044451297,  // 100   
                                                       1.080474512,  // 101   
                                                       1.118829733,  // 102   
                                                       1.159757534,  // 103   
                                                       1.203532875,  // 104   
                                                       1.250471471,  // 105   
                                                       1.300937629,  // 106   
                                                       1.355353967,  // 107   
                                                       1.414213562,  // 108   
                                                       1.445486624,  // 109   
                                                       1.47809527,   // 110   
                                                       1.512128453,  // 111   
                                                       1.547683216,  // 112   
                                                       1.584865629,  // 113   
                                                       1.623791866,  // 114   
                                                       1.664589438,  // 115   
                                                       1.707398608,  // 116   
                                                       1.752374026,  // 117   
                                                       1.799686626,  // 118   
                                                       1.84952582,   // 119   
                                                       1.902102071,  // 120   
                                                       1.957649894,  // 121   
                                                       2.016431398,  // 122   
                                                       2.078740466,  // 123   
                                                       2.144907718,  // 124   
                                                       2.215306437,  // 125   
                                                       2.290359679,  // 126   
                                                       2.370548858,  // 127   
                                                       2.456424161,  // 128   
                                                       2.54861729,   // 129   
                                                       2.647857134,  // 130   
                                                       2.754989207,  // 131   
                                                       2.870999946,  // 132   
                                                       2.997047345,  // 133   
                                                       3.134499949,  // 134   
                                                       3.284986979,  // 135   
                                                       3.450463505,  // 136   
                                                       3.633296197,  // 137   
                                                       3.836377656,  // 138   
                                                       4.063281097,  // 139   
                                                       4.318473047,  // 140   
                                                       4.607611113,  // 141   
                                                       4.937969365,  // 142   
                                                       5.319060056,  // 143   
                                                       5.763566199,  // 144   
                                                       6.288782817,  // 145   
                                                       6.918922951,  // 146   
                                                       7.688961006,  // 147   
                                                       8.651358596,  // 148   
                                                       9.888555418,  // 149   
                                                       11.53795098,  // 150   
                                                       13.8468644,   // 151   
                                                       17.30993396,  // 152   
                                                       23.08131568,  // 153   
                                                       34.62347763,  // 154   
                                                       69.24876028,  // 155   
                                              };

        /// <summary> デフォルトQテーブル </summary>
        protected static readonly double[] tbCoarseQ = {
													   0.50000, 0.50599, 0.509796, 0.51032, 0.517638, 
													   0.52133, 0.53235, 0.541196, 0.554958, 0.55961, 
													   0.56354, 0.57735, 0.601345, 0.6112, 0.618034, 
													   0.66083, 0.69104, 0.707107, 0.71085, 0.801938, 
													   0.80554, 0.899976, 0.91652, 1.000000, 1.0233, 
													   1.1263, 1.2257, 1.2742, 1.306563, 1.324750, 
													   1.432410, 1.44993, 1.50470, 1.55876, 1.60594,
													   1.60653, 1.618034, 1.68713, 1.691860, 1.71911,
													   1.75812, 1.78143, 1.82539, 1.835140, 1.90782,
													   1.931852, 1.95645, 2.05279, 2.19237, 2.24698,
													   2.562915
												   };

        /// <summary> デフォルトBWテーブル </summary>
        public static readonly String[] tbFineBandWidth = {
															   "4",  // 60    
                                                               "47/12",  // 61    
                                                               "23/6",  // 62    
                                                               "15/4",  // 63    
                                                               "11/3",  // 64    
                                                               "43/12",  // 65    
                                                               "7/2",  // 66    
                                                               "41/12",  // 67    
                                                               "10/3",  // 68    
                                                               "13/4",  // 69    
                                                               "19/6",  // 70    
                                                               "37/12",  // 71    
                                                               "3",  // 72    
                                                               "35/12",  // 73    
                                                               "17/6",  // 74    
                                                               "11/4",  // 75    
                                                               "8/3",  // 76    
                                                               "31/12",  // 77    
                                                               "5/2",  // 78    
                                                               "29/12",  // 79    
                                                               "7/3",  // 80    
                                                               "9/4",  // 81    
                                                               "13/6",  // 82    
                                                               "25/12",  // 83    
                                                               "2",  // 84    
                                                               "47/24",  // 85    
                                                               "23/12",  // 86    
                                                               "15/8",  // 87    
                                                               "11/6",  // 88    
                                                               "43/24",  // 89    
                                                               "7/4",  // 90    
                                                               "41/24",  // 91    
                                                               "5/3",  // 92    
                                                               "13/8",  // 93    
                                                               "19/12",  // 94    
                                                               "37/24",  // 95    
                                                               "3/2",  // 96    
                                                               "35/24",  // 97    
                                                               "17/12",  // 98    
                                                               "11/8",  // 99    
                                                               "4/3",  // 100   
                                                               "31/24",  // 101   
                                                               "6/5",  // 102   
                                                               "29/24",  // 103   
                                                               "7/6",  // 104   
                                                               "9/8",  // 105   
                                                               "13/12",  // 106   
                                                               "25/24",  // 107   
                                                               "1",  // 108   
                                                               "47/48",  // 109   
                                                               "23/24",  // 110   
                                                               "15/16",  // 111   
                                                               "11/12",  // 112   
                                                               "43/48",  // 113   
                                                               "7/8",  // 114   
                                                               "41/48",  // 115   
                                                               "5/6",  // 116   
                                                               "13/16",  // 117   
                                                               "19/24",  // 118   
                                                               "37/48",  // 119   
                                                               "3/4",  // 120   
                                                               "35/48",  // 121   
                                                               "17/24",  // 122   
                                                               "11/16",  // 123   
                                                               "2/3",  // 124   
                                                               "31/48",  // 125   
                                                               "5/8",  // 126   
                                                               "29/48",  // 127   
                                                               "7/12",  // 128   
                                                               "9/16",  // 129   
                                                               "13/24",  // 130   
                                                               "25/48",  // 131   
                                                               "1/2",  // 132   
                                                               "23/48",  // 133   
                                                               "11/24",  // 134   
                                                               "7/16",  // 135   
                                                               "10/24",  // 136   
                                                               "19/48",  // 137   
                                                               "3/8",  // 138   
                                                               "17/48",  // 139   
                                                               "1/3",  // 140   
                                                               "5/16",  // 141   
                                                               "7/24",  // 142   
                                                               "13/48",  // 143   
                                                               "1/4",  // 144   
                                                               "11/48",  // 145   
                                                               "5/24",  // 146   
                                                               "3/16",  // 147   
                                                               "1/6",  // 148   
                                                               "7/48",  // 149   
                                                               "1/8",  // 150   
                                                               "5/48",  // 151   
                                                               "1/12",  // 152   
                                                               "1/16",  // 153   
                                                               "1/24",  // 154   
                                                               "1/48",  // 155
														   };

        /// <summary> デフォルトBWテーブル(octave) </summary>
        public static readonly String[] tbFineBandWidthValue = {
																   "4.000", "3.917", "3.833", "3.750", "3.667", "3.583", "3.500", "3.417", "3.333", "3.250", "3.167", "3.083", "3.000", "2.917", "2.833", "2.750", "2.667", "2.583", "2.500", "2.417", "2.333", "2.250", "2.167", "2.083", "2.000", "1.958", "1.917", "1.875", "1.833", "1.792", "1.750", "1.708", "1.667", "1.625", "1.583", "1.542", "1.500", "1.458", "1.417", "1.375", "1.333", "1.292", "1.200", "1.208", "1.167", "1.125", "1.083", "1.042", "1.000", "0.979", "0.958", "0.938", "0.917", "0.896", "0.875", "0.854", "0.833", "0.813", "0.792", "0.771", "0.750", "0.729", "0.708", "0.688", "0.667", "0.646", "0.625", "0.604", "0.583", "0.563", "0.542", "0.521", "0.500", "0.479", "0.458", "0.438", "0.417", "0.396", "0.375", "0.354", "0.333", "0.313", "0.292", "0.271", "0.250", "0.229", "0.208", "0.188", "0.167", "0.146", "0.125", "0.104", "0.083", "0.063", "0.042", "0.021"
															 };

        #endregion Q, BW 初期値

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EQPointObj(SpeakerEntity speaker, ControlEntityBase.ControlType controlType, int index)
        {
            // Any exception from the entity lookup, the binding or the application-entity reads is
            // logged and then thrown again to the caller.
            try
            {
                this._speaker = speaker;

                // Without a speaker the constructor stops here. _entity stays null, no change
                // binding is made, the frequency limits and counter keep their defaults, and
                // CreateEQCoef is not called, so m_eqCoef stays null.
                if (speaker == null)
                {
                    return;
                }

                // Picks the entity list by control type; any type other than LpfHpf and Xover
                // uses the EQ point list, and index must be valid for the chosen list.
                if (controlType == ControlEntityBase.ControlType.LpfHpf)
                {
                    this._entity = speaker.LpfHpfPointEntities[index];
                }
                else if (controlType == ControlEntityBase.ControlType.Xover)
                {
                    this._entity = speaker.XoverPointEntities[index];
                }
                else
                {
                    this._entity = speaker.EQPointEntities[index];
                }

                // Subscribes OnPropertyChanged to the entity's change notifications, with this
                // object as owner. DisposeManagedResource removes the same binding before dropping
                // the entity.
                this._entity.BindNotifyChanged(this, this.OnPropertyChanged);

                // Both limits are read through the MainControlProcessor singleton, so it and its
                // application entity must be available before any point with a speaker is
                // constructed.
                this.m_dMinFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
                this.m_dMaxFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
                this.m_nEQValueCount = 0;

                // CreateEQCoef is virtual, so a derived class's override runs here, inside the
                // base constructor, before the derived constructor body has set any of its own
                // fields.
                this.CreateEQCoef();
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 係数追加イベント発行
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected virtual void OnAddCoef(EventArgs e)
        {
            // Raised only from Recalc, after CalcCoef, so handlers see the newly calculated
            // coefficients.
            if (this.AddCoef != null)
                this.AddCoef(this, e);
        }

        /// <summary>
        /// 係数集計イベント発行
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected virtual void OnSubCoef(EventArgs e)
        {
            // Raised from Recalc before CalcCoef, while m_eqCoef still holds the coefficients from
            // the previous calculation.
            if (SubCoef != null)
                SubCoef(this, e);
        }

        #region プロパティ

        public ControlEntityBase.ControlType ControlType
        {
            get
            {
                // Points built without a speaker report EQ; otherwise the entity's ControlTypeKind
                // is returned as is.
                return this._entity == null
                    ? ControlEntityBase.ControlType.EQ
                    : this._entity.ControlTypeKind;
            }
        }

        public uint EQValue
        {
            get
            {
                // The getter has a side effect: each read increments the counter and returns the
                // new value, for example 1, 2, 3 on successive reads. Raising PropertyChanged for
                // EQValue therefore gives a binding a different number each time it re-reads. That
                // number is a change token, not a filter value.
                m_nEQValueCount++;

                return m_nEQValueCount;
            }
        }

        /// <summary>
        /// Each of these wrapper properties only forwards to the matching virtual Get method, so
        /// bindings and RaisePropertyChanged expressions can name them. Overriding a Get method
        /// changes what the bound property shows.
        /// </summary>
        public FILTERKIND FilterKind
        {
            get { return this.GetFilterKind(); }
        }

        public int FilterType
        {
            get { return this.GetFilterType(); }
        }

        public string FilterTypeText
        {
            get { return this.GetTypeText(); }
        }

        public double Freq
        {
            get { return this.GetFreq(); }
        }

        public string FreqText
        {
            get { return this.GetFreqText(); }
        }

        public double Gain
        {
            get { return this.GetGain(); }
        }

        public string GainText
        {
            get { return this.GetGainText(); }
        }

        public string QText
        {
            get { return this.GetQText(); }
        }

        public bool IsFilterOn
        {
            get { return this.GetFilterOnOff(); }
        }

        public string FilterOnOffText
        {
            get { return GetFilterOnOffText(); }
        }

        public SpeakerEntity Speaker
        {
            get { return this._speaker; }
        }

        public EQPointEntity Entity
        {
            get { return this._entity; }
        }

        #endregion プロパティ

        /// <summary>
        /// Only keeps the speaker passed to the constructor; the point reads and writes its values
        /// through _entity alone.
        /// </summary>
        private SpeakerEntity _speaker;
        /// <summary>
        /// One element of the speaker's LpfHpf, Xover or EQ point list, chosen by the constructor.
        /// It is null for a point made without a speaker and after disposal; in that case the Get
        /// methods fall back to defaults and the SetData methods return false.
        /// </summary>
        protected EQPointEntity _entity;

        /// <summary>
        /// Full refresh, used after a filter type change, after ClearData and for an entity type
        /// notification. It recalculates first and then raises every display property. Exceptions
        /// are logged and not rethrown, so a failure here does not reach SetFilterType, ClearData
        /// or the entity notification that started the refresh.
        /// </summary>
        public override void OnNotifyDataChanged(object state)
        {
            try
            {
                this.Recalc();

                // Each raise lets a binding re-read its getter; re-reading EQValue bumps the
                // counter again.
                this.RaisePropertyChanged<uint>(() => this.EQValue);

                this.RaisePropertyChanged<string>(() => this.FilterTypeText);
                this.RaisePropertyChanged<string>(() => this.FreqText);
                this.RaisePropertyChanged<string>(() => this.GainText);
                this.RaisePropertyChanged<string>(() => this.QText);
                this.RaisePropertyChanged<string>(() => this.FilterOnOffText);

                this.RaisePropertyChanged<int>(() => this.FilterType);
                this.RaisePropertyChanged<bool>(() => this.IsFilterOn);
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Virtual factory for the coefficient object; the constructor calls it once.
        /// </summary>
        protected virtual void CreateEQCoef()
        {
            this.m_eqCoef = new EQCoef();
        }

        /// <summary>
        /// Passes the current entity state, converted by GetEQParam into hertz, decibels, a Q value
        /// and an alpha value, to the coefficient object. Recalc calls this between the SubCoef and
        /// AddCoef events.
        /// </summary>
        protected virtual void CalcCoef()
        {
            this.m_eqCoef.Calc(this.GetEQParam());
        }

        /// <summary>
        /// When the coefficient object reports a pass-through filter, returns false without calling
        /// dlgOperation. Otherwise it hands the delegate to m_eqCoef.Apply and returns true, so
        /// callers can tell whether this point contributed coefficients.
        /// </summary>
        public bool ApplyCoef(Action<COEF, int> dlgOperation)
        {
            if (!m_eqCoef.IsThrough())
            {
                m_eqCoef.Apply(dlgOperation);

                return true;
            }

            return false;
        }

        /// <summary>
        /// フィルタ種別設定
        /// </summary>
        /// <param name="nFilterType">フィルタ種別</param>
        /// <returns></returns>
        public virtual bool SetFilterType(int nFilterType)
        {
            // Uses the type's default Q index from tbInitPara and alpha index 0. The table is
            // indexed with nFilterType before the three-argument overload clamps it, so the caller
            // must pass a valid row index. For example, type 1 picks Q index 80 from the PEQ row.
            return this.SetFilterType(nFilterType,
                                      tbInitPara[nFilterType].nQIndex,
                                      0);
        }

        /// <summary>
        /// フィルタ種別設定
        /// </summary>
        /// <param name="nFilterType">フィルタ種別</param>
        /// <param name="nQIndex">Qインデックス</param>
        /// <param name="nAlphaIndex">Alphaインデックス</param>
        /// <returns></returns>
        public virtual bool SetFilterType(int nFilterType, int nQIndex, int nAlphaIndex)
        {
            // Out-of-range types are not clamped to the nearest end: anything below Thru or above
            // HornEQ becomes Thru. The Q and alpha indexes are passed on unchecked, so they must
            // already be valid for the chosen type's tables.
            if (Convert.ToInt32(nFilterType) < Convert.ToInt32(FILTERKIND.Thru))
                nFilterType = Convert.ToInt32(FILTERKIND.Thru);
            else if (Convert.ToInt32(nFilterType) > Convert.ToInt32(FILTERKIND.HornEQ))
                nFilterType = Convert.ToInt32(FILTERKIND.Thru);

            // Only a real change (new type, Q index or alpha index) leads to the full refresh.
            // When nothing differs, no request is sent, no events fire and false is returned.
            if (SetDataFilterType(nFilterType, nQIndex, nAlphaIndex))
            {
                this.OnNotifyDataChanged(null);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 周波数、ゲイン設定
        /// </summary>
        /// <param name="dFreq">周波数</param>
        /// <param name="dGain">ゲイン</param>
        /// <returns></returns>
        public virtual bool SetFreqGain(double dFreq, double dGain)
        {
            // Neither this method nor SetFreq, SetGain or SetQIndex checks IsEnableEdit; only the
            // Inc/Dec methods and SetFilterOnOff do.
            bool bChange = false;

            // Both values are clamped to the current type's row in tbMinPara and tbMaxPara. A PEQ
            // (row 1) accepts 20 to 20000 Hz and -15 to +15 dB, so 25000 Hz becomes 20000 Hz and
            // -20 dB becomes -15 dB. Rows whose minimum equals their maximum pin the value, such
            // as 1000 Hz for Thru.
            if (dFreq < this.GetMinFreq())
            {
                dFreq = this.GetMinFreq();
            }
            else if (dFreq > this.GetMaxFreq())
            {
                dFreq = this.GetMaxFreq();
            }

            if (dGain < this.GetMinGain())
            {
                dGain = this.GetMinGain();
            }
            else if (dGain > this.GetMaxGain())
            {
                dGain = this.GetMaxGain();
            }

            // Gain 丸め
            double dIncGain = GetGainIncrements();

            // Frequency is rounded only in coarse mode, and then to the coarse resolution; in fine
            // mode the clamped value is kept as given. Gain is always rounded to the step from
            // GetGainIncrements, which is 0.5 dB for HornEQ.
            if (!IsFreqIncrementsFine())
            {
                dFreq = RoundFreq(dFreq, false);
            }

            dGain = EQFunc.RoundGain(dGain, dIncGain);

            // Compares the clamped and rounded request with the values as stored. A request that
            // lands on the present setting returns false with no request sent and no Recalc.
            if ((GetFreq() == dFreq) && (GetGain() == dGain))
            {
                return false;
            }

            // Each setter sends its own RequestByControl, so changing both values produces two
            // requests, frequency first.
            if (SetDataFreq(dFreq))
            {
                bChange = true;
            }

            if (SetDataGain(dGain))
            {
                bChange = true;
            }

            // Recalc runs once the early return is passed, even if both setters found the scaled
            // integers unchanged. For example, a fine-mode frequency that differs from the stored
            // one by less than the 0.0001 Hz storage step still triggers a recalculation but
            // returns false.
            this.Recalc();

            return bChange;
        }

        /// <summary>
        /// 周波数設定
        /// </summary>
        /// <param name="dFreq">周波数</param>
        /// <returns></returns>
        public virtual bool SetFreq(double dFreq)
        {
            // Passes the current gain through the same clamp and rounding, so a frequency change
            // also corrects a stored gain that lies outside the type's range or off its step.
            return this.SetFreqGain(dFreq, this.GetGain());
        }


        /// <summary>
        /// ゲイン設定
        /// </summary>
        /// <param name="dGain">ゲイン</param>
        /// <returns></returns>
        public virtual bool SetGain(double dGain)
        {
            // Passes the current frequency along; in coarse mode it is rounded again together with
            // the new gain.
            return this.SetFreqGain(this.GetFreq(), dGain);
        }

        /// <summary>
        /// Qインデックス設定
        /// </summary>
        /// <param name="nQIndex">Qインデックス</param>
        /// <returns></returns>
        public virtual bool SetQIndex(int nQIndex)
        {
            // Clamps to the type's Q index bounds from tbMinPara and tbMaxPara, for example 0 to
            // 95 for PEQ and 88 to 95 for Notch. Types such as LoAttBst have both bounds at 0.
            if (nQIndex < this.GetMinQIndex())
            {
                nQIndex = this.GetMinQIndex();
            }

            // Using >= gives the same result as > here, because a value equal to the maximum is
            // replaced by itself.
            if (nQIndex >= this.GetMaxQIndex())
            {
                nQIndex = this.GetMaxQIndex();
            }

            if (this.GetQIndex() == nQIndex)
            {
                return false;
            }

            // The earlier comparison already showed a change, so the return value of SetDataQIndex
            // is not used. Recalc then refreshes the coefficients.
            SetDataQIndex(nQIndex);

            this.Recalc();

            return true;
        }


        /// <summary>
        /// Filter On/Off の設定
        /// </summary>
        /// <param name="bFilterOn"></param>
        /// <returns></returns>
        public virtual bool SetFilterOnOff(bool bFilterOn)
        {
            // Returns false only when editing is disabled. Past that check it returns true whether
            // or not the on/off state changed, and Recalc runs only when it did.
            if (!this.IsEnableEdit()) { return false; }

            bool bRetVal = SetDataFilterOnOff(bFilterOn);

            if (bRetVal == true)
            {
                this.Recalc();
            }

            return true;
        }

        /// <summary>
        /// 周波数の加算
        /// </summary>
        public virtual bool IncFreq()
        {
            if (!this.IsEnableEdit()) { return false; }

            // EQFunc computes the next step from the current frequency in fine or coarse mode.
            // SetFreq then clamps and rounds it, so at the type's upper limit the result equals
            // the stored value and false is returned.
            double dFreq = EQFunc.IncFreq(this.GetFreq(), this.IsFreqIncrementsFine());

            return SetFreq(dFreq);
        }

        /// <summary>
        /// 周波数の減算
        /// </summary>
        public virtual bool DecFreq()
        {
            if (!this.IsEnableEdit()) { return false; }

            // Mirror of IncFreq: at the lower limit the clamped result equals the stored value and
            // false is returned.
            double dFreq = EQFunc.DecFreq(this.GetFreq(), this.IsFreqIncrementsFine());

            return SetFreq(dFreq);
        }

        /// <summary>
        /// Gain の加算
        /// </summary>
        public virtual bool IncGain()
        {
            if (!this.IsEnableEdit()) { return false; }
            // Returns true only if SetGain changed the stored gain and the stored gain, in tenths
            // of a dB, equals the stepped value. If clamping cut the step short, for example a
            // stepped 15.3 dB on a PEQ stored as 15.0, then 153 and 150 differ and false is
            // returned even though the gain moved.
            double dGain = EQFunc.IncGain(this.GetGain(), this.GetGainIncrements());
            if (SetGain(dGain))
            {
                if (Convert.ToInt32(this.GetGain() * 10.0) == Convert.ToInt32(dGain * 10.0))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gain の減算
        /// </summary>
        public virtual bool DecGain()
        {
            if (!this.IsEnableEdit()) { return false; }
            // Same tenths comparison as IncGain, so a step cut short at the lower gain limit also
            // returns false.
            double dGain = EQFunc.DecGain(this.GetGain(), this.GetGainIncrements());
            if (SetGain(dGain))
            {
                if (Convert.ToInt32(this.GetGain() * 10.0) == Convert.ToInt32(dGain * 10.0))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Q の加算
        /// </summary>
        public virtual bool IncQ()
        {
            if (!this.IsEnableEdit()) { return false; }
            // Types without a selectable Q are refused before SetQIndex, so their stored Q index
            // is never stepped.
            if (!this.IsSelectableQ()) { return false; }
            // A step of one index moves to the neighbouring row of tbFineQ or tbCoarseQ. SetQIndex
            // clamps at the ends, so stepping past them returns false.
            return SetQIndex(GetQIndex() + 1);
        }

        /// <summary>
        /// Q の減算
        /// </summary>
        public virtual bool DecQ()
        {
            if (!this.IsEnableEdit()) { return false; }
            if (!this.IsSelectableQ()) { return false; }
            return SetQIndex(GetQIndex() - 1);
        }

        /// <summary>
        /// 周波数操作チェック
        /// </summary>
        /// <returns></returns>
        public virtual bool IsSelectableFreq()
        {
            // Thru, HornEQ and Delay have no adjustable frequency; GetFreqText shows a blank for
            // them.
            switch (GetFilterKind())
            {
                case FILTERKIND.Thru:
                case FILTERKIND.HornEQ: 
                case FILTERKIND.Delay:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// ゲイン操作チェック
        /// </summary>
        /// <returns></returns>
        public virtual bool IsSelectableGain()
        {
            // Only these four types have a gain control; GetGainText shows a blank for every other
            // type.
            switch (GetFilterKind())
            {
                case FILTERKIND.PEQ:
                case FILTERKIND.LoAttBst:
                case FILTERKIND.HiAttBst:
                case FILTERKIND.HornEQ:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Q操作チェック
        /// </summary>
        /// <returns></returns>
        public virtual bool IsSelectableQ()
        {
            // These are the types that GetQValue maps to a Q table. Any other type gets -1.0 from
            // GetQValue and a blank Q text.
            switch (GetFilterKind())
            {
                case FILTERKIND.PEQ:
                case FILTERKIND.HPF12:
                case FILTERKIND.LPF12:
                case FILTERKIND.APF:
                case FILTERKIND.Notch:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 指定フィルタの周波数最小値取得
        /// </summary>
        /// <param name="nFilterType"></param>
        /// <returns></returns>
        public virtual double GetMinFreq(int nFilterType)
        {
            // The per-type tables are indexed directly by the integer type with no clamping, so
            // nFilterType must be a valid row index.
            return tbMinPara[nFilterType].dFreq;
        }

        /// <summary>
        /// 指定フィルタの周波数最大値取得
        /// </summary>
        /// <param name="nFilterType"></param>
        /// <returns></returns>
        public virtual double GetMaxFreq(int nFilterType)
        {
            return tbMaxPara[nFilterType].dFreq;
        }

        /// <summary>
        /// 指定フィルタのゲイン最小値取得
        /// </summary>
        /// <param name="nFilterType"></param>
        /// <returns></returns>
        public virtual double GetMinGain(int nFilterType)
        {
            return tbMinPara[nFilterType].dGain;
        }

        /// <summary>
        /// 指定フィルタのゲイン最大値取得
        /// </summary>
        /// <param name="nFilterType"></param>
        /// <returns></returns>
        public virtual double GetMaxGain(int nFilterType)
        {
            return tbMaxPara[nFilterType].dGain;
        }

        /// <summary>
        /// 指定フィルタのQ最小値取得
        /// </summary>
        /// <param name="nFilterType"></param>
        /// <returns></returns>
        public virtual int GetMinQIndex(int nFilterType)
        {
            // The Q index bounds match the table lengths. tbFineQ holds 96 entries (indexes 0 to
            // 95) and tbCoarseQ holds 51 (0 to 50), matching the maxima of 95 for PEQ, APF and
            // Notch and 50 for HPF12 and LPF12.
            return tbMinPara[nFilterType].nQIndex;
        }

        /// <summary>
        /// 指定フィルタのQ最大値取得
        /// </summary>
        /// <param name="nFilterType"></param>
        /// <returns></returns>
        public virtual int GetMaxQIndex(int nFilterType)
        {
            return tbMaxPara[nFilterType].nQIndex;
        }

        /// <summary>
        /// 現在のフィルタの周波数最小値取得
        /// </summary>
        /// <returns></returns>
        public virtual double GetMinFreq()
        {
            // Each no-argument bound reads the row for the entity's current type, so the bounds
            // follow a type change at once.
            return this.GetMinFreq(GetFilterType());
        }

        /// <summary>
        /// 現在のフィルタの周波数最大値取得
        /// </summary>
        /// <returns></returns>
        public virtual double GetMaxFreq()
        {
            return this.GetMaxFreq(GetFilterType());
        }

        /// <summary>
        /// 現在のフィルタのゲイン最小値取得
        /// </summary>
        /// <returns></returns>
        public virtual double GetMinGain()
        {
            return this.GetMinGain(GetFilterType());
        }

        /// <summary>
        /// 現在のフィルタのゲイン最大値取得
        /// </summary>
        /// <returns></returns>
        public virtual double GetMaxGain()
        {
            return this.GetMaxGain(GetFilterType());
        }

        /// <summary>
        /// 現在のフィルタのQ最小値取得
        /// </summary>
        /// <returns></returns>
        public virtual int GetMinQIndex()
        {
            return this.GetMinQIndex(GetFilterType());
        }

        /// <summary>
        /// 現在のフィルタのQ最大値取得
        /// </summary>
        /// <returns></returns>
        public virtual int GetMaxQIndex()
        {
            return this.GetMaxQIndex(GetFilterType());
        }

        /// <summary>
        /// 係数用パラメータ取得
        /// </summary>
        /// <returns></returns>
        public virtual EQParam GetEQParam()
        {
            // With no entity, this returns a fixed LPF12 description at the application's minimum
            // frequency: gain 0 dB, Q from tbCoarseQ[0] (0.5), alpha from tbAlphaValue[0] (1.0)
            // and filter mode 0.
            EQParam eqParam = new EQParam();

            if (this._entity == null)
            {
                eqParam.fkFilter = FILTERKIND.LPF12;
                // The cast applies to EQFreqMin before the multiplication, so a fractional minimum
                // is truncated to whole hertz first. For example, 20.0 gives 200000, which GetFreq
                // turns back into 20.0 Hz.
                eqParam.dFreq =
                    this.GetFreq((int)MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin * 10000);
                eqParam.dGain = this.GetGain(0);
                eqParam.dQValue = this.GetQValue(eqParam.fkFilter, 0);
                eqParam.dAlpha = this.GetAlpha(0);
                eqParam.nFilterMode = 0;
            }
            else
            {
                // Raw entity values go through the same virtual converters as the display getters,
                // so overrides of GetFreq(int), GetGain(int), GetQValue or GetAlpha also change
                // the coefficients. The raw Use value is passed as the filter mode without being
                // reduced to 0 or 1.
                eqParam.fkFilter = (FILTERKIND)this._entity.Type;
                eqParam.dFreq = this.GetFreq(this._entity.Freq);
                eqParam.dGain = this.GetGain(this._entity.Gain);
                // For types without a Q table, this is -1.0.
                eqParam.dQValue = this.GetQValue(eqParam.fkFilter, this._entity.QIndex);
                eqParam.dAlpha = this.GetAlpha(this._entity.AlphaIndex);
                eqParam.nFilterMode = _entity.Use;
            }

            return eqParam;
        }

        /* ▽FILTER */

        /// <summary>
        /// フィルタTypeの取得
        /// </summary>
        /// <returns></returns>
        protected virtual int GetFilterTypeData()
        {
            return (this._entity == null) ? 0 : this._entity.Type;
        }

        /// <summary>
        /// フィルタTypeの取得
        /// </summary>
        /// <returns></returns>
        protected virtual int GetFilterType()
        {
            // GetFilterType and GetFilterKind both read the same stored integer, and derived
            // classes can override each one separately.
            return GetFilterTypeData();
        }

        /// <summary>
        /// フィルタKindの取得
        /// </summary>
        /// <returns></returns>
        protected virtual FILTERKIND GetFilterKind()
        {
            return (FILTERKIND)GetFilterTypeData();
        }
        /// <summary>
        /// 周波数の取得
        /// </summary>
        /// <returns></returns>
        protected Int32 GetFreqData()
        {
            // With no entity this reports 10000000, which GetFreq's division by 10000 turns into
            // 1000 Hz.
            return (this._entity == null) ? 10000000 : this._entity.Freq;
        }

        /// <summary>
        /// 周波数の取得
        /// </summary>
        /// <param name="nFreq"></param>
        /// <returns></returns>
        protected virtual double GetFreq(Int32 nFreq)
        {
            // Frequencies are stored in units of 0.0001 Hz: 10000000 becomes 1000.0 Hz and 200000
            // becomes 20.0 Hz.
            return Convert.ToDouble(nFreq) / 10000.0;
        }

        /// <summary>
        /// 周波数の取得
        /// </summary>
        /// <returns></returns>
        protected virtual double GetFreq()
        {
            return GetFreq(GetFreqData());
        }

        /// <summary>
        /// ゲインの取得
        /// </summary>
        /// <returns></returns>
        protected virtual int GetGainData()
        {
            return (this._entity == null) ? 0 : this._entity.Gain;
        }

        /// <summary>
        /// ゲインの取得
        /// </summary>
        /// <param name="nGain"></param>
        /// <returns></returns>
        protected virtual double GetGain(Int32 nGain)
        {
            // Gain is stored in tenths of a dB, so -35 becomes -3.5 dB.
            return Convert.ToDouble(nGain) / 10.0;
        }

        /// <summary>
        /// ゲインの取得
        /// </summary>
        /// <returns></returns>
        protected virtual double GetGain()
        {
            return GetGain(GetGainData());
        }

        /// <summary>
        /// Qインデックスの取得
        /// </summary>
        /// <returns></returns>
        public virtual int GetQIndex()
        {
            return (this._entity == null) ? 0 : this._entity.QIndex;
        }

        /// <summary>
        /// Q値の取得
        /// </summary>
        /// <param name="flterKind"></param>
        /// <param name="nQIndex"></param>
        /// <returns></returns>
        public virtual double GetQValue(FILTERKIND flterKind, int nQIndex)
        {
            // PEQ, APF and Notch index tbFineQ, and HPF12 and LPF12 index tbCoarseQ. The index is
            // used as is, so it must lie in 0 to 95 or 0 to 50. The numbers in the tbFineQ
            // comments are labels, not indexes: index 0 is the row labelled 60.
            switch (flterKind)
            {
                case FILTERKIND.PEQ:
                case FILTERKIND.APF:
                case FILTERKIND.Notch:
                    return tbFineQ[nQIndex];
                case FILTERKIND.HPF12:
                case FILTERKIND.LPF12:
                    return tbCoarseQ[nQIndex];
                default:
                    break;
            }

            return -1.0;
        }

        protected double GetQValue()
        {
            // Q value for the entity's current type and index; the decimal form of GetQText shows
            // it.
            return GetQValue(GetFilterKind(), GetQIndex());
        }

        /// <summary>
        /// アルファインデックスの取得
        /// </summary>
        /// <returns></returns>
        public virtual int GetAlphaIndex()
        {
            if (this._entity != null)
            {
                return this._entity.AlphaIndex;
            }

            return 0;
        }

        /// <summary>
        /// アルファ値の取得
        /// </summary>
        /// <param name="nAlphaIndex"></param>
        /// <returns></returns>
        protected virtual double GetAlpha(int nAlphaIndex)
        {
            // tbAlphaValue has seven entries, so the alpha index must be 0 to 6. For example,
            // index 2 gives 1.2742.
            return tbAlphaValue[nAlphaIndex];
        }

        /// <summary>
        /// USEの取得
        /// </summary>
        /// <returns></returns>
        protected virtual bool GetFilterOnOff()
        {
            // Any nonzero Use value counts as on, and a missing entity counts as off.
            int on = this._entity == null
                ? 0
                : this._entity.Use == 0
                    ? 0
                    : 1;

            return on != 0;
        }

        /* △FILTER */

        /// <summary>
        /// フィルタ係数再計算
        /// </summary>
        public void Recalc()
        {
            // Order matters to listeners. SubCoef fires while m_eqCoef still holds the previous
            // result, CalcCoef replaces it from the entity, and AddCoef fires with the new result.
            // A handler can therefore remove this point's old contribution and add the new one.
            // All three steps run synchronously on the calling thread and need m_eqCoef to exist.
            this.OnSubCoef(new EventArgs());
            this.CalcCoef();
            this.OnAddCoef(new EventArgs());
        }

        /// <summary>
        /// 周波数微細操作可能チェック
        /// </summary>
        /// <returns></returns>
        public virtual bool IsFreqIncrementsFine()
        {
            // Reads the shared EQSettings singleton, so the fine or coarse choice applies to all
            // points and is not stored per point.
            return EQSettings.GetInstance().IsFreqIncrementsFine;
        }

        /// <summary>
        /// ゲイン刻み値取得
        /// </summary>
        /// <returns></returns>
        public virtual double GetGainIncrements()
        {
            // HornEQ always steps in 0.5 dB, whatever the shared setting says; every other type
            // uses the EQSettings gain step.
            if (GetFilterKind() == FILTERKIND.HornEQ)
            {
                return 0.5;
            }

            return EQSettings.GetInstance().IsGainIncrements;
        }

        /// <summary>
        /// フィルタ名称の取得
        /// </summary>
        /// <returns></returns>
        public virtual String GetFilterName()
        {
            // Indexes tbTypeName by the stored type. That table has 12 names (indexes 0 to 11), so
            // the type must be in that range.
            return tbTypeName[this.GetFilterType()];
        }

        /// <summary>
        /// オクターブ表示可能チェック
        /// </summary>
        /// <returns></returns>
        public virtual bool IsEnableOctaveDisp()
        {
            switch (GetFilterKind())
            {
                case FILTERKIND.PEQ:
                case FILTERKIND.APF:
                case FILTERKIND.Notch:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 周波数の丸め処理
        /// </summary>
        public virtual double RoundFreq(double dFreq, bool bFineStep)
        {
            // Fine rounding uses EQFunc's FR_3CL resolution and coarse rounding uses FR_2CL. The
            // one-argument overload below always rounds finely.
            return EQFunc.RoundFreq(dFreq, bFineStep ? EQFunc.FREQRESOLUTION.FR_3CL : EQFunc.FREQRESOLUTION.FR_2CL);
        }

        /// <summary>
        /// 周波数の丸め処理(デフォルトの微細丸め)
        /// </summary>
        public virtual double RoundFreq(double dFreq)
        {
            return this.RoundFreq(dFreq, true);
        }

        /// <summary>
        /// EQ ON チェック
        /// </summary>
        /// <returns></returns>
        public virtual bool IsEnableEdit()
        {
            // m_bEditEnabled starts false, so every Inc/Dec method and SetFilterOnOff return false
            // until EnableEdit(true) is called.
            return m_bEditEnabled;
        }

        /// <summary>
        /// 編集可能状態の設定
        /// </summary>
        /// <param name="bEditEnabled">編集可能状態</param>
        public void EnableEdit(bool bEditEnabled)
        {
            m_bEditEnabled = bEditEnabled;
        }

        /// <summary>
        /// 表示チェック
        /// </summary>
        /// <returns>true：表示</returns>
        /// <returns>false：非表示</returns>
        public virtual bool IsVisible()
        {
            // Every point reports itself visible unless a derived class overrides this.
            return true;
        }

        /// <summary>
        /// フィルタ名の文字列
        /// </summary>
        /// <returns></returns>
        public virtual String GetTypeText()
        {
            return this.GetFilterName();
        }

        /// <summary>
        /// 周波数の文字列
        /// </summary>
        /// <returns></returns>
        public virtual String GetFreqText()
        {
            if (this.IsSelectableFreq())
            {
                // The text uses the static formatter without a unit; types without a frequency
                // control get the IDS_BLANK resource.
                return GetFreqText(GetFreq());
            }
            return Properties.Resources.IDS_BLANK;
        }

        /// <summary>
        /// ゲインの文字列
        /// </summary>
        /// <returns></returns>
        public virtual String GetGainText()
        {
            if (this.IsSelectableGain())
            {
                // Formats the stored gain without a unit; types without a gain control get the
                // IDS_BLANK resource.
                return GetGainText(GetGain(), false);
            }
            return Properties.Resources.IDS_BLANK;
        }

        public QDispMode GetQDispMode()
        {
            // The Q display mode lives in the EQSettings singleton, so SetQDispMode changes the
            // mode for every point that reads it.
            EQSettings eqSetting = EQSettings.GetInstance();

            return eqSetting.GetQDispMode();
        }

        public void SetQDispMode(QDispMode newMode)
        {
            EQSettings eqSetting = EQSettings.GetInstance();

            eqSetting.SetQDispMode(newMode);
        }

        /// <summary>
        /// Q, BWの文字列
        /// </summary>
        /// <returns></returns>
        public virtual String GetQText()
        {
            string strText;
            QDispMode eQDispMode = GetQDispMode();
            // For PEQ, APF and Notch outside QValueDecimal mode, shows the bandwidth at the Q
            // index: a fraction from tbFineBandWidth in OctBandFraction mode, otherwise a decimal
            // octave string from tbFineBandWidthValue. Other Q types, or QValueDecimal mode, show
            // the Q value to three decimals, so 0.5 shows as 0.500. Types without a Q get a blank.
            if (this.IsSelectableQ())
            {
                if (eQDispMode != QDispMode.QValueDecimal && this.IsEnableOctaveDisp())
                {
                    int index = GetQIndex();

                    // The bandwidth tables share the Q index with tbFineQ, so index 0 shows as 4
                    // in fraction mode or 4.000 in decimal octave mode.
                    if (eQDispMode == QDispMode.OctBandFraction)
                    {
                        strText = tbFineBandWidth[index];
                    }

                    else
                    {
                        strText = tbFineBandWidthValue[index];
                    }
                }

                else
                {
                    strText = String.Format("{0:F3}", GetQValue());
                }
            }

            else
            {
                strText = Properties.Resources.IDS_BLANK;
            }

            return strText;
        }

        /// <summary>
        /// ON/OFFの文字列
        /// </summary>
        /// <returns></returns>
        public virtual string GetFilterOnOffText()
        {
            string strText;

            // Thru has no on/off state to show, so its text is blank; every other type's text
            // follows IsFilterOn.
            if (this.FilterKind != FILTERKIND.Thru)
            {
                strText = this.IsFilterOn ? Properties.Resources.IDS_ON : Properties.Resources.IDS_OFF;
            }
            else
            {
                strText = Properties.Resources.IDS_BLANK;
            }

            return strText;
        }

        /// <summary>
        /// フィルタTypeの設定
        /// </summary>
        /// <param name="nType"></param>
        /// <param name="nQIndex"></param>
        /// <param name="nAlphaIndex"></param>
        /// <returns></returns>
        protected virtual bool SetDataFilterType(int nType, int nQIndex, int nAlphaIndex)
        {
            // Without an entity nothing can be written, so this reports no change.
            if (this._entity == null)
            {
                return false;
            }

            bool bRet = false;

            // A new type resets frequency and gain to that type's tbInitPara row and switches the
            // filter on. For example, switching to HPF12 (row 4) stores 1000000 for 100 Hz and 0
            // for 0 dB. Type is written last, after the values it governs.
            if (GetFilterTypeData() != nType)
            {
                bRet = true;

                this._entity.Freq = Convert.ToInt32(tbInitPara[nType].dFreq * 10000.0);

                this._entity.Gain = Convert.ToInt32(tbInitPara[nType].dGain * 10.0);

                this._entity.Use = 1; // ON

                this._entity.Type = nType;
            }

            // Q index and alpha index are compared and written separately from the type check, so
            // a call that changes only the Q still counts as a change.
            if (GetQIndex() != nQIndex)
            {
                bRet = true;
                this._entity.QIndex = nQIndex;
            }

            if (GetAlphaIndex() != nAlphaIndex)
            {
                bRet = true;
                this._entity.AlphaIndex = nAlphaIndex;
            }

            // All field writes go out in a single RequestByControl, sent only when something
            // changed.
            if (bRet)
            {
                MainControlProcessor.GetInstance().Interface.RequestByControl(this._entity);
            }

            return bRet;
        }

        /// <summary>
        /// 周波数の設定
        /// </summary>
        /// <param name="dFreq"></param>
        /// <returns></returns>
        protected virtual bool SetDataFreq(double dFreq)
        {
            // Convert.ToInt32 rounds to the nearest 0.0001 Hz step, with exact halves going to the
            // even value. The comparison uses these integers, so a change smaller than one step
            // reports false.
            Int32 nFreq = Convert.ToInt32(dFreq * 10000.0);

            if (GetFreqData() != nFreq)
            {

                // The null check follows the comparison. With no entity GetFreqData reports
                // 10000000, so any other frequency reaches this point and returns false without a
                // write.
                if (this._entity == null)
                {
                    return false;
                }

                this._entity.Freq = nFreq;

                MainControlProcessor.GetInstance().Interface.RequestByControl(this._entity);

                return true;
            }

            return false;
        }

        /// <summary>
        /// ゲインの設定
        /// </summary>
        /// <param name="dGain"></param>
        /// <returns></returns>
        protected virtual bool SetDataGain(double dGain)
        {
            // Gain is stored in tenths, so 2.5 dB becomes 25. As with frequency, only a difference
            // in the integer counts as a change.
            Int32 nGain = Convert.ToInt32(dGain * 10.0);

            if (GetGainData() != nGain)
            {

                if (this._entity == null)
                {
                    return false;
                }

                this._entity.Gain = nGain;

                MainControlProcessor.GetInstance().Interface.RequestByControl(this._entity);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Qインデックスの設定
        /// </summary>
        /// <param name="nQIndex"></param>
        /// <returns></returns>
        protected virtual bool SetDataQIndex(int nQIndex)
        {
            // Follows the other setters: compare, refuse when there is no entity, write, then send
            // the entity to the processor.
            if (GetQIndex() != nQIndex)
            {
                if (this._entity == null) { return false; }

                this._entity.QIndex = nQIndex;
                MainControlProcessor.GetInstance().Interface.RequestByControl(this._entity);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Filter On/Off の設定
        /// </summary>
        /// <param name="bFilterOn"></param>
        /// <returns></returns>
        protected virtual bool SetDataFilterOnOff(bool bFilterOn)
        {
            // Compares with IsFilterOn, which reduces Use to true or false, and writes back 1 or
            // 0.
            if (this.IsFilterOn != bFilterOn)
            {
                if (this._entity == null) { return false; }

                this._entity.Use = bFilterOn == true ? 1 : 0;
                MainControlProcessor.GetInstance().Interface.RequestByControl(this._entity);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 最小周波数の設定
        /// </summary>
        /// <param name="dMinFreq"></param>
        public void SetMinFreq(double dMinFreq)
        {
            // Only the lower application limit is enforced here; a value above EQFreqMax is kept.
            // The result is then rounded with the fine resolution.
            if (dMinFreq < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin)
            {
                dMinFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMin;
                //エラー判定は制御起動時に実施する＋メインでメッセージを強制表示しているのでLogはいらない
            }

            this.m_dMinFreq = RoundFreq(dMinFreq, true);
        }

        public void SetMaxFreq(double dMaxFreq)
        {
            // Mirror of SetMinFreq: only the upper application limit is enforced, then the value
            // is rounded finely.
            if (dMaxFreq > MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax)
            {
                dMaxFreq = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().EQFreqMax;
                //エラー判定は制御起動時に実施する＋メインでメッセージを強制表示しているのでLogはいらない
            }

            this.m_dMaxFreq = RoundFreq(dMaxFreq, true);
        }

        public static String GetFreqText(double dFreq, bool bWithUnit)
        {
            String strText;
            // After fine rounding, the size of the value picks the format. Below 100 Hz it uses
            // one decimal (50 gives 50.0), below 1000 whole hertz (250 gives 250), below 10000
            // kilohertz with two decimals (2500 gives 2.50k), and above that kilohertz with one
            // decimal (12500 gives 12.5k). The F formats use the current culture's decimal
            // separator.
            dFreq = EQFunc.RoundFreq(dFreq, EQFunc.FREQRESOLUTION.FR_3CL);
            if (dFreq < 100.0)
            {
                strText = String.Format("{0:F1}", dFreq);
            }
            else if (dFreq < 1000.0)
            {
                strText = String.Format("{0:F0}", dFreq);
            }
            else if (dFreq < 10000.0)
            {
                strText = String.Format("{0:F2}k", dFreq / 1000.0);
            }
            else
            {
                strText = String.Format("{0:F1}k", dFreq / 1000.0);
            }

            // Unit
            if (bWithUnit)
            {
                // The unit is appended after a space only on request.
                strText = strText + " Hz";
            }

            return strText;
        }

        public static String GetFreqText(double dFreq)
        {
            // Form without a unit; GetFreqText() uses it for the FreqText property.
            return EQPointObj.GetFreqText(dFreq, false);
        }

        /// <summary>
        /// Always one decimal, so -3 gives -3.0 and 15 gives 15.0, with " dB" appended when
        /// requested. GetGainText() uses the form without a unit for the GainText property.
        /// </summary>
        public static String GetGainText(double dGain, bool bWithUnit)
        {
            // GainText
            String strText = String.Format("{0:F1}", dGain);

            // Unit
            if (bWithUnit)
            {
                strText = strText + " dB";
            }

            return strText;
        }

        #region IDataItem メンバ

        /// <summary>
        /// Requires an entity, since it calls _entity.SetDefault directly. It resets the entity,
        /// sends it, then refreshes. OnNotifyDataChanged already runs Recalc, so the
        /// SubCoef/AddCoef pair fires twice in a row.
        /// </summary>
        public sealed override void ClearData()
        {
            this._entity.SetDefault();
            MainControlProcessor.GetInstance().Interface.RequestByControl(this._entity);

            this.OnNotifyDataChanged(null);
            this.Recalc();
        }

        #endregion IDataItem メンバ

        /// <summary>
        /// Matches the changed property name against the entity's member names taken from
        /// LinqUtility. A type change starts the full refresh. Freq, Gain and QIndex raise only
        /// their own text, recalculate, then raise EQValue, and Use also raises IsFilterOn. Any
        /// other property, including AlphaIndex, causes no refresh here.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == LinqUtility.GetMemberName<int>(() => this._entity.Type))
            {
                this.OnNotifyDataChanged(null);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName<int>(() => this._entity.Freq))
            {
                // Text is raised before Recalc and EQValue after it, so the EQValue token changes
                // only once the new coefficients exist.
                this.RaisePropertyChanged<string>(() => this.FreqText);
                this.Recalc();
                this.RaisePropertyChanged<uint>(() => this.EQValue);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName<int>(() => this._entity.Gain))
            {
                this.RaisePropertyChanged<string>(() => this.GainText);
                this.Recalc();
                this.RaisePropertyChanged<uint>(() => this.EQValue);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName<int>(() => this._entity.QIndex))
            {
                this.RaisePropertyChanged<string>(() => this.QText);
                this.Recalc();
                this.RaisePropertyChanged<uint>(() => this.EQValue);
            }
            else if (e.PropertyName == LinqUtility.GetMemberName<int>(() => this._entity.Use))
            {
                this.RaisePropertyChanged<string>(() => this.FilterOnOffText);
                this.RaisePropertyChanged<bool>(() => this.IsFilterOn);
                this.Recalc();
                this.RaisePropertyChanged<uint>(() => this.EQValue);
            }
        }

        /// <summary>
        /// Refreshes only the Q text, for example after SetQDispMode, which changes the shared
        /// display mode but raises no notification itself.
        /// </summary>
        public void RaiseQTextChanged()
        {
            this.RaisePropertyChanged<string>(() => QText);
        }

        #region IDisposable メンバ

        /// <summary>
        /// Unbinds OnPropertyChanged before clearing _entity, so the entity stops calling into this
        /// point. The base cleanup runs in finally even if unbinding throws. After this, the
        /// getters fall back to their no-entity defaults.
        /// </summary>
        protected sealed override void DisposeManagedResource()
        {
            try
            {
                if (this._entity != null)
                {
                    this._entity.UnBindNotifyChanged(this, this.OnPropertyChanged);
                    this._entity = null;
                }

                if (this._speaker != null)
                {
                    this._speaker = null;
                }
            }
            finally
            {
                base.DisposeManagedResource();
            }
        }

        #endregion IDisposable メンバ
    }
}

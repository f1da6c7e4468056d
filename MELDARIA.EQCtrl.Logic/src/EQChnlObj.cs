using System;
using System.Collections.Generic;
using System.Linq;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.D2K.Data;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// EQ チャンネルのドメイン: the channel's EQ points and the frequency response they make
    /// together.
    /// </summary>
    public class EQChnlObj : ALControlBase
    {
        private readonly List<EQPointObj> m_lstEQPoint = new List<EQPointObj>();

        public EQChnlObj()
        {
            this.FqQuals = new FqQuals();
        }

        #region ドメイン作成

        /// <summary>
        /// One EQ point for each EQ point entity of the speaker.
        /// </summary>
        public static EQChnlObj CreateEQObj(SpeakerEntity speaker)
        {
            var obj = new EQChnlObj();
            obj.ActiveEQObject = new ActiveEQObject();

            for (int index = 0; index < speaker.EQPointEntities.Count; index++)
            {
                obj.CreateEQPoint(speaker, ControlEntityBase.ControlType.EQ, index);
            }
            return obj;
        }

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// 編集中のポイント
        /// </summary>
        public ActiveEQObject ActiveEQObject { get; protected set; }

        /// <summary>
        /// Selecting a point hands it to the ActiveEQObject, so every bound view follows.
        /// </summary>
        public EQPointObj ActivePoint
        {
            get { return this.ActiveEQObject != null ? this.ActiveEQObject.ActivePoint : null; }
            set
            {
                if (this.ActiveEQObject != null)
                {
                    this.ActiveEQObject.ActivePoint = value;
                }
            }
        }

        /// <summary>
        /// チャンネルの周波数特性
        /// </summary>
        public FqQuals FqQuals { get; private set; }

        public IEnumerable<EQPointObj> EQPointList
        {
            get { return m_lstEQPoint; }
        }

        /// <summary>
        /// The number of points whose filter is on and not Thru.
        /// </summary>
        public int EQPointNum
        {
            get { return m_lstEQPoint.Count(item => item.IsFilterOn && item.FilterKind != FILTERKIND.Thru); }
        }

        /// <summary>
        /// The view's graph range (an EQCtrl GraphMinMax), kept with the channel.
        /// </summary>
        public object GraphMinMax { get; set; }

        #endregion

        /// <summary>
        /// The middle of the EQ frequency range (log scale) and, when bOnLine, the response there;
        /// otherwise 0 dB.
        /// </summary>
        public FREQGAIN GetCenterFreqGain(bool bOnLine)
        {
            ApplicationEntity appEntity = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

            FREQGAIN freqGain = new FREQGAIN();
            freqGain.dFreq = Math.Sqrt(appEntity.EQFreqMin * appEntity.EQFreqMax);
            freqGain.dGain = bOnLine ? this.FqQuals.GetAmplitude(freqGain.dFreq) : 0.0;
            return freqGain;
        }

        /// <summary>
        /// clsEqPointの周波数の設定を行います: the application's EQ range.
        /// </summary>
        public virtual void SetMinMaxFreq()
        {
            ApplicationEntity appEntity = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();

            foreach (EQPointObj eqPoint in m_lstEQPoint)
            {
                eqPoint.SetMinFreq(appEntity.EQFreqMin);
                eqPoint.SetMaxFreq(appEntity.EQFreqMax);
            }
        }

        /// <summary>
        /// Releases the points; the channel is not used afterwards.
        /// </summary>
        public virtual void Close()
        {
            foreach (EQPointObj eqPoint in m_lstEQPoint)
            {
                eqPoint.AddCoef -= eqPoint_AddCoef;
                eqPoint.SubCoef -= eqPoint_SubCoef;
                eqPoint.Dispose();
            }
            m_lstEQPoint.Clear();
            this.ActivePoint = null;
        }

        #region コピー貼り付け

        public override void ClearData()
        {
            foreach (EQPointObj eqPoint in m_lstEQPoint)
            {
                eqPoint.ClearData();
            }
        }

        /// <summary>
        /// The speaker's EQ configuration, which holds every point of the channel.
        /// </summary>
        public override object SerializeData()
        {
            EQPointObj eqPoint = m_lstEQPoint.FirstOrDefault();
            return eqPoint == null ? null : eqPoint.Entity.GetSpkInformation().SpkConfigure.SpkEqConfigure;
        }

        public override bool PasteData(object data)
        {
            var paste = data as MELDARIA.ALControlLib.ProjectParameterSection.SpkEqConfigure;
            EQPointObj first = m_lstEQPoint.FirstOrDefault();
            if (paste == null || first == null)
                return false;

            // One Copy replaces the whole configuration; each point is then sent to the device.
            bool result = first.Entity.Copy(paste);
            foreach (EQPointObj eqPoint in m_lstEQPoint)
            {
                MainControlProcessor.GetInstance().Interface.RequestByControl(eqPoint.Entity);
            }
            return result;
        }

        #endregion

        #region protectedメソッド

        /// <summary>
        /// EQポイントの作成
        /// </summary>
        protected virtual EQPointObj CreateEQPoint(SpeakerEntity speaker, ControlEntityBase.ControlType type, int index)
        {
            EQPointObj eq = new EQPointObj(speaker, type, index);
            eq.AddCoef += eqPoint_AddCoef;
            eq.SubCoef += eqPoint_SubCoef;

            AddEQPoint(eq);

            return eq;
        }

        /// <summary>
        /// Registers the point and puts its filter into the channel's response.
        /// </summary>
        protected void AddEQPoint(EQPointObj eqPoint)
        {
            eqPoint.Parent = this;
            m_lstEQPoint.Add(eqPoint);

            eqPoint.Recalc();
        }

        /// <summary>
        /// The point's new coefficients go into the response.
        /// </summary>
        protected void eqPoint_AddCoef(object sender, EventArgs e)
        {
            EQPointObj eqPoint = sender as EQPointObj;
            if (eqPoint == null) return;

            eqPoint.ApplyCoef((coef, nFunction) => this.FqQuals.Add(coef, nFunction));
            this.FqQuals.NotifyPropertyChanged();
            RaisePropertyChanged(() => EQPointNum);
        }

        /// <summary>
        /// The point's old coefficients come out of the response, before they are recalculated.
        /// </summary>
        protected void eqPoint_SubCoef(object sender, EventArgs e)
        {
            EQPointObj eqPoint = sender as EQPointObj;
            if (eqPoint == null) return;

            eqPoint.ApplyCoef((coef, nFunction) => this.FqQuals.Sub(coef, nFunction));
        }

        #endregion
    }
}

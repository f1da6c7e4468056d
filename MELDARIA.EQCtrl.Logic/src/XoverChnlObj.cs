/*
 * Builds and manages a crossover channel that holds two high-pass and two low-pass filter points,
 * created as EQ points with indexes 0 to 3. CreateXoverChnlObj allocates the two-slot arrays
 * before calling CreateEQPoint, because the override stores each new filter straight into those
 * arrays. SerializeData copies each filter's speaker filter configuration into a private
 * serializable container. PasteData applies such a container only when its array lengths match and
 * sends each filter entity to the main control processor. SetMinMaxFreq keeps the high-pass
 * ceilings below the first low-pass frequency and the low-pass floors above the first high-pass
 * frequency.
 */
using System;
using System.Collections.Generic;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;
using System.Linq;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// クロスオーバーチャンネルのドメイン
    /// </summary>
    public class XoverChnlObj : EQChnlObj
    {
        #region コピー貼り付け

        /// <summary>
        /// Copy payload of high-pass and low-pass configurations; PasteData accepts only this
        /// private type, so data of any other type is rejected.
        /// </summary>
        [Serializable]
        private sealed class FilterConfig
        {
            public SpkFilterConfigure[] HighPass { get; private set; }  // ハイパス

            public SpkFilterConfigure[] LowPass { get; private set; }   // ローパス

            public FilterConfig(SpkFilterConfigure[] highPass, SpkFilterConfigure[] lowPass)
            {
                HighPass = highPass;
                LowPass = lowPass;
            }
        }

        #endregion

        #region ドメイン作成

        public static XoverChnlObj CreateXoverChnlObj(SpeakerEntity speaker)
        {
            // Indexes 0 and 1 become the high-pass slots and 2 and 3 the low-pass slots in
            // CreateEQPoint.
            int[] types = new int[] { 0, 1, 2, 3 };

            var obj = new XoverChnlObj();
            obj.ActiveEQObject = new ActiveEQObject();
            // Both arrays must exist before CreateEQPoint runs, since it assigns each new filter
            // into them by slot.
            obj.HPFObject = new XoverFltObj[2];
            obj.LPFObject = new XoverFltObj[2];

            var eqPoints = new List<EQPointObj>();
            foreach(int index in types)
            {
                eqPoints.Add(obj.CreateEQPoint(speaker,ControlEntityBase.ControlType.Xover, index));
            }
            return obj;
        }

        #endregion
        #region 破棄

        public override void Close()
        {
            // Drops the references to all four filters before the base class closes the channel;
            // the arrays stay allocated with two slots each.
            HPFObject[0] = null;
            HPFObject[1] = null;
            LPFObject[0] = null;
            LPFObject[1] = null;

            base.Close();
        }

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// ハイパスフィルタ
        /// </summary>
        public XoverFltObj[] HPFObject { get; private set; }
        /// <summary>
        /// ローパスフィルタ
        /// </summary>
        public XoverFltObj[] LPFObject { get; private set; }

        #endregion
        #region XoverControlクラスが実装するメソッド


        /// <summary>
        /// Clears the base channel data first, then each filter; each slot must hold a filter here,
        /// since ClearData is called on every element.
        /// </summary>
        public sealed override void ClearData()
        {
            base.ClearData();

            foreach(XoverFltObj flt in this.HPFObject)
                flt.ClearData();

            foreach (XoverFltObj flt in this.LPFObject)
                flt.ClearData();
        }

        /// <summary>
        /// シリアライズ
        /// クロスオーバーチャンネルのデータのコピー作成
        /// </summary>
        /// <returns>コピーされたデータ</returns>
        public override object SerializeData()
        {
            // Reads each filter's configuration through its entity's speaker information; the
            // result arrays keep slot order, index 0 then 1.
            Func<EQPointObj, SpkFilterConfigure> getConfig
                = (value) => value.Entity.GetSpkInformation().SpkConfigure.SpkFilterConfigure;
            return new FilterConfig(
                HPFObject.Select(item => getConfig(item)).ToArray(),
                LPFObject.Select(item => getConfig(item)).ToArray());
        }

        /// <summary>
        /// クロスオーバーチャンネルのデータのペースト
        /// </summary>
        /// <param name="data">ペーストされるデータ</param>
        /// <returns>データがペーストされたか</returns>
        public override bool PasteData(object data)
        {
            FilterConfig paste = data as FilterConfig;
            // Rejects data that is not a FilterConfig and any payload whose slot counts differ
            // from this channel's; for example, two high-pass entries against two slots pass, but
            // one does not.
            if (paste == null
                || paste.HighPass.Length != HPFObject.Length
                || paste.LowPass.Length != LPFObject.Length)
                return false;

            // b becomes true if any single Copy reports a change, yet every filter entity is sent
            // to the processor whether it changed or not.
            bool b = false;
            for(int i= 0; i< paste.HighPass.Length; i++)
            {
                b |= HPFObject[i].Entity.Copy(paste.HighPass[i]);
                MainControlProcessor.GetInstance().Interface.RequestByControl(HPFObject[i].Entity);
            }

            for (int i = 0; i < paste.LowPass.Length; i++)
            {
                b |= LPFObject[i].Entity.Copy(paste.LowPass[i]);
                MainControlProcessor.GetInstance().Interface.RequestByControl(LPFObject[i].Entity);
            }

            return b;
        }

        #endregion

        #region protectedメソッド
        /// <summary>
        /// EQポイントの作成
        /// </summary>
        /// <param name="speaker">スピーカー情報</param>
        /// <param name="type">コントロール情報の種別</param>
        /// <param name="index">指定したEQポイント</param>
        /// <returns>作成したEQポイントデータ</returns>
        protected override EQPointObj CreateEQPoint(SpeakerEntity speaker, ControlEntityBase.ControlType type, int index)
        {
            EQPointObj eq = null;
            switch (index)
            {
                case 0:
                    eq = HPFObject[0] = new XoverFltObj(speaker, type, index);
                    break;
                case 1:
                    eq = HPFObject[1] = new XoverFltObj(speaker, type, index);
                    break;
                case 2:
                    eq = LPFObject[0] = new XoverFltObj(speaker, type, index);
                    break;
                case 3:
                    eq = LPFObject[1] = new XoverFltObj(speaker, type, index);
                    break;
            }

            
            // An index outside 0 to 3 leaves eq null, so no events are hooked, nothing is added
            // and null is returned.
            if(eq != null)
            {
                // Routes each filter's coefficient add and subtract events to this channel's
                // handlers before the point is registered.
                eq.AddCoef += eqPoint_AddCoef;
                eq.SubCoef += eqPoint_SubCoef;

                AddEQPoint(eq);
            }

            return eq;
        }

        #endregion

        /// <summary>
        /// clsEqPointの周波数の設定を行います
        /// 上下関係をちゃんと考慮しながら設定を行います
        /// </summary>
        public override void SetMinMaxFreq()
        {
            //ポイントの最大 or 最少 周波数ちぇｋ
            XoverFltObj hpf1 = HPFObject[0];
            XoverFltObj hpf2 = HPFObject[1];
            XoverFltObj lpf1 = LPFObject[0];
            XoverFltObj lpf2 = LPFObject[1];

            ApplicationEntity applicationInfor
                = MainControlProcessor.GetInstance().Interface.GetApplicationEntity();


            // The lower bound is the first high-pass frequency, unless that filter is missing or
            // set to Thru, in which case the application-wide EQ minimum is used; the upper bound
            // comes from the first low-pass filter in the same way.
            double dFreqMin = hpf1 != null && hpf1.FilterKind != FILTERKIND.Thru
                ? hpf1.Freq
                : applicationInfor.EQFreqMin;

            double dFreqMax = lpf1 != null && lpf1.FilterKind != FILTERKIND.Thru
                ? lpf1.Freq
                : applicationInfor.EQFreqMax;

            //同じ周波数だと分かりにくいため...隣の周波数を入れる
            double dHalfOctave = Math.Sqrt(2);

            // Dividing by √2 places the high-pass ceiling half an octave below: with lpf1 at 1000,
            // both high-pass maxima become about 707, and with hpf1 at 1000, both low-pass minima
            // become about 1414.
            if(hpf1 != null)
                hpf1.SetMaxFreq(dFreqMax / dHalfOctave);

            // The second high-pass and low-pass slots are bounded by the same first-slot
            // frequencies, not by their own partners.
            if(hpf2 != null)
                hpf2.SetMaxFreq(dFreqMax / dHalfOctave);

            if(lpf1 != null)
                lpf1.SetMinFreq(dFreqMin * dHalfOctave);

            if(lpf2 != null)
                lpf2.SetMinFreq(dFreqMin * dHalfOctave);
        }
    }
}

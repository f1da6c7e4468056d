/*
 * Rebuilds the vertical axis's gain labels each time a binding updates this canvas, and re-places
 * them when its rectangle changes. CreateLabel removes the old labels from the children and from
 * the queue, then adds one label per step multiple inside VertMinMax. The base RayoutLabel then
 * positions them. Errors during a rebuild are logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;

using MELDARIA.WPFHelper;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// Gain Indication のところ
    /// </summary>
    internal class GainInd : YInd
    {
        public GainInd() : base()
        {
            try
            {
                this.TargetUpdated += new EventHandler<DataTransferEventArgs>(GainInd_TargetUpdated);
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp; 
            }
        }

        void GainInd_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                CreateLabel();
                RayoutLabel();
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);    
            }
        }

        private void CreateLabel()
        {
            // 古いものを削除
            if (Texts != null)
            {
                foreach (var text in Texts)
                {
                    this.Children.Remove(text.Shape);
                }
                Texts.Clear();
            }

            // Gain ラベルの作成
            var dStepY = this.StepY;
            double dPosY;
            TextInd tmp;
            // Steps from 0 down to dMin and skips values above dMax. With range 3..12 and step 6,
            // this loop adds nothing.
            for (dPosY = 0; VertMinMax.dMin <= dPosY; dPosY -= dStepY)
            {
                if (dPosY > VertMinMax.dMax) continue;
                tmp = new TextInd(dPosY);
                this.Children.Add(tmp.Shape);
                this.Texts.Enqueue(tmp);
            }
            // Steps from 0 up to dMax and skips values below dMin. For range 3..12 and step 6, it
            // skips 0 and adds 6 and 12.
            for (dPosY = 0; VertMinMax.dMax >= dPosY; dPosY += dStepY)
            {
                if (dPosY < VertMinMax.dMin) continue;
                tmp = new TextInd(dPosY);
                this.Children.Add(tmp.Shape);
                this.Texts.Enqueue(tmp);
            }
        }

        public override void SetRect(Rect rect)
        {
            base.SetRect(rect);
            // Layout relies on the base call having stored the new rectangle first.
            RayoutLabel();
        }
    }
}

/*
 * Shows a crossover block. When the box's DataContext becomes an XoverChnlObj, BindObject puts a
 * new XoverFilterBox, attached to that channel, into the template's m_bdFilter border. It also
 * writes a filter-type label into m_txtEQ. GetPFTypeString builds that label from which high-pass
 * and low-pass slots of ActiveObject are filled. CreatePolylineObject builds a dashed white line
 * at the line-object z-order.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.WPFHelper;
using MELDARIA.D2K.Converters;

namespace MELDARIA.FlowView
{
    /// <summary>
    /// XOVERブロック
    /// </summary>
    public class XoverBox : BoxButton, IBindXoverChnlObject
    {
        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XoverBox()
        {
            try
            {
                this.ApplyBoxTemplate("ControlTemplate_XoverBox");
                this.DataContextChanged +=
                    new DependencyPropertyChangedEventHandler(Box_DataContextChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region private method

        #region -Box_DataContextChanged(1)
        void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Xoverオブジェクトのセット
            XoverChnlObj eqObj = e.NewValue as XoverChnlObj;
            //Xoverオブジェクトチェック
            if (eqObj == null)
            {
                // Any non-Xover value, null included, is ignored, and the earlier graph and label
                // stay.
                return;
            }

            //Xoverブロックのバインド
            this.BindObject(eqObj);
        }
        #endregion

        #region -BindObject(1)
        public void BindObject(XoverChnlObj eqObject)
        {
            // A null channel skips the graph but still sets the label, which GetPFTypeString reads
            // from ActiveObject rather than from eqObject.
            if (eqObject != null)
            {
                //六角形内のCanvasへの描画
                Border bdFilter = this.m_BoxButton.Template.FindName("m_bdFilter", this.m_BoxButton) as Border;
                if (bdFilter != null)
                {
                    // Each call builds a fresh XoverFilterBox and replaces the border's previous
                    // child before attaching the channel.
                    XoverFilterBox filterBox = new XoverFilterBox();
                    bdFilter.Child = filterBox;
                    filterBox.Attach(eqObject);
                }
            }

            //文字列Box内PF設定
            TextBlock txtEQ = this.m_BoxButton.Template.FindName("m_txtEQ", this.m_BoxButton) as TextBlock;
            if (txtEQ != null)
            {
                txtEQ.Text = GetPFTypeString();
            }
        }

        /// <summary>
        /// 文字列用PFタイプを取得
        /// NP で動作中でも、上がないならHPF　下にないならLPF, 両方あるならBPF
        /// </summary>
        /// <returns></returns>
        public string GetPFTypeString()
        {
            int iHPFExistCounter = 0;
            XoverFltObj eqObject = null;

            // ActiveObject is cast to XoverChnlObj and must not be null. Only indexes 0 and 1 of
            // each filter array are checked.
            XoverChnlObj chnlObj = (XoverChnlObj)ActiveObject;

            // High Pass
            if ((eqObject = chnlObj.HPFObject[0]) != null)
                iHPFExistCounter++;
            if ((eqObject = chnlObj.HPFObject[1]) != null)
                iHPFExistCounter++;

            int iLPFExistCounter = 0;
            // Low Pass
            if ((eqObject = chnlObj.LPFObject[0]) != null)
                iLPFExistCounter++;
            if ((eqObject = chnlObj.LPFObject[1]) != null)
                iLPFExistCounter++;

            string sType;
            // HPF is tested first, so a channel with no filters at all is labelled LPF. For
            // example, HPF slots (obj, null) and LPF slots (null, null) give counts 1 and 0, so
            // the label is HPF; counts 1 and 1 give BPF.
            if (iHPFExistCounter == 0)
                sType = "LPF";
            else if (iLPFExistCounter == 0)
                sType = "HPF";
            else
                sType = "BPF";

            return sType;
        }

        /// <summary>
        /// 補助線オブジェクトの生成
        /// </summary>
        /// <returns></returns>
        private Polyline CreatePolylineObject()
        {
            Polyline line = new Polyline();
            line.Stroke = System.Windows.Media.Brushes.WhiteSmoke;
            line.StrokeThickness = 2;
            DoubleCollection myDoubleCollection = new DoubleCollection();
            // Dash lengths are multiples of the stroke thickness, so the pattern 2, 3 at thickness
            // 2 draws 4-unit dashes with 6-unit gaps.
            myDoubleCollection.Add(2);
            myDoubleCollection.Add(3);
            line.StrokeDashArray = myDoubleCollection;
            Canvas.SetLeft(line, 0);
            Canvas.SetZIndex(line, (int)ZOrderHelper.Order.LineObject);
            return line;
        }

        #endregion

        #endregion


    }
}

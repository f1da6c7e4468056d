/*
 * Shows a matrix block in a tall, fixed-size box. When the box's DataContext becomes a MatrixObj,
 * BindObject only passes it on to m_BoxButton's DataContext and leaves all display to the
 * template. Copy and paste are turned off for this block.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.WPFHelper;

namespace MELDARIA.FlowView
{
    /// <summary>
    /// Matrixブロック
    /// </summary>
    public class MatrixBox : BoxButton
    {
        #region ■Constructor(1)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MatrixBox()
        {

            try
            {
                //Box部分のTemplate適用
                ApplyBoxTemplate("ControlTemplate_MatrixBox");

                // The fixed 100 by 415 size is set after the template is applied.
                this.m_BoxButton.Width = 100;
                this.m_BoxButton.Height = 415;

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

        #region ■Public Method(1)

        #region -BindObject(1)
        public void BindObject(MatrixObj obj)
        {
            // No elements are looked up here; any bindings in the template read the MatrixObj
            // through this inherited DataContext.
            this.m_BoxButton.DataContext = obj;
        }
        #endregion

        #endregion

        protected override bool IsEnableCopyPasteBox()
        {
            return false;
        }

        #region ■Private Method(1)

        #region -Box_DataContextChanged(1)
        void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Matrixオブジェクトのセット
            MatrixObj objMatrix = e.NewValue as MatrixObj;
            //Matrixオブジェクトチェック
            if (objMatrix == null)
            {
                // Any non-Matrix value, null included, is ignored, and the earlier DataContext
                // stays.
                return;
            }

            //Matrixブロックのバインド
            this.BindObject(objMatrix);
        }
        #endregion

        #endregion
    }
}

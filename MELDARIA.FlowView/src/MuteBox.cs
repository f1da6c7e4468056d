/*
 * Shows a mute block whose indicator reflects a MuteObj's IsMutingOn and whose double-click
 * toggles that value. When the box's DataContext becomes a MuteObj, BindObject binds the m_mute
 * canvas's visibility to IsMutingOn. A double-click flips IsMutingOn on ActiveObject.
 * OnProtectionLevelChanged enables or disables the whole box button from IsEnableEdit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.FaderCtrl.Logic;
using MELDARIA.WPFHelper;

namespace MELDARIA.FlowView
{
    public class MuteBox : BoxButton
    {
        #region ■Constructor(1)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MuteBox()
        {
            try
            {
                //Box部分のTemplate適用
                ApplyBoxTemplate("ControlTemplate_MuteButton");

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

        #region -BoxButton_MouseDoubleClick(1)
        /// <summary>
        /// フェーダーボックス上でダブルクリックされた時の処理(MUTE)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BoxButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Errors while toggling are logged and swallowed, so they do not escape the event
                // handler.
                SetMute();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region -BindObject(1)
        public void BindObject(MuteObj objMute)
        {
            Binding bind = new Binding("IsMutingOn");
            if (bind != null)
            {
                bind.Mode = BindingMode.TwoWay;
                // BooleanToVisibilityConverter shows the mute canvas when IsMutingOn is true and
                // collapses it when false.
                bind.Converter = new BooleanToVisibilityConverter();
                // コンボBOXの場合、プロパティ値をVisibilityに変更
                Canvas canMute = this.m_BoxButton.Template.FindName("m_mute", this.m_BoxButton) as Canvas;
                if (canMute != null)
                {
                    canMute.DataContext = objMute;
                    canMute.SetBinding(Canvas.VisibilityProperty, bind);
                }
            }
        }
        #endregion

        #endregion

        #region ■Private Method(2)

        #region -SetMute(1)
        /// <summary>
        /// Mute処理を行う
        /// </summary>
        private void SetMute()
        {
            // This works on ActiveObject, not on the bound DataContext, and nothing changes when
            // there is no active object. Casting an object of another type to MuteObj throws, and
            // the double-click handler logs that error.
            MuteObj objMute = (MuteObj)ActiveObject;
            if (objMute != null)
            {
                objMute.IsMutingOn = !objMute.IsMutingOn;
            }
        }
        #endregion

        protected override void OnProtectionLevelChanged()
        {
            // Unlike the other boxes, this enables or disables the whole box button rather than a
            // single element of its template.
            m_BoxButton.IsEnabled = IsEnableEdit();

            base.OnProtectionLevelChanged();
        }

        #region -Box_DataContextChanged(1)
        void Box_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Muteオブジェクトのセット
            MuteObj objMute = e.NewValue as MuteObj;
            //Muteオブジェクトチェック
            if (objMute == null)
            {
                // Any non-Mute value, null included, is ignored, and the earlier binding stays.
                return;
            }

            //Muteブロックのバインド
            BindObject(objMute);
        }
        #endregion

        #endregion

    }
}

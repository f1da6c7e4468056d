/*
 * A numeric up/down control that keeps its value in an inner slider. The up and down repeat
 * buttons step that slider by SmallChange within its Minimum and Maximum. A text block beside it
 * shows a separately bound display string. Callers set the range with SetValueMinMaxSmallChange
 * and wire data with BindParameter. Close detaches the button handlers, and the finalizer calls it
 * only when running on the control's own thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.D2KCtrl
{
    /// <summary>
    /// NumericUpDownCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class NumericUpDownCtrl : UserControl
    {
        public NumericUpDownCtrl()
        {
            try
            {
                // A failure while loading the XAML is logged and then rethrown, so construction
                // still fails.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        //析构函数，close()事件，在程序退出时调用，后台控件
        ~NumericUpDownCtrl()
        {
            // The finalizer runs on the finalizer thread, so Close is only called when this
            // thread owns the control.
            if (this.CheckAccess())
            {
                this.Close();
            }
        }

        //this.value 指的是类实例的值，不是calss的成员变量 value; 
        public double Value
        {
            get
            {
                return m_Slider.Value;
            }
            set
            {
                m_Slider.Value = value;
            }
        }


        //实现代码
        private void OnUPRepeatButton(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The guard is checked before adding, so one step can overshoot; with Maximum 10,
                // Value 9.5 and SmallChange 1, the result 10.5 is coerced by the slider back to
                // 10.
                if (m_Slider.Value < m_Slider.Maximum)
                {
                    m_Slider.Value += m_Slider.SmallChange;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        //实现代码
        private void OnDownRepeatButton(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_Slider.Value > m_Slider.Minimum)
                {
                    m_Slider.Value -= m_Slider.SmallChange;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        //防止双击鼠标（textbox的选择事件），处理单击鼠标和maouse up事件
        private void RepeatButton_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Marking the double-click as handled stops it from routing further up the tree.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        public void Close()
        {
            m_btnUp.Click -= this.OnUPRepeatButton;
            m_btnDown.Click -= this.OnDownRepeatButton;
            m_btnUp.MouseDoubleClick -= this.RepeatButton_MouseDoubleClick;
            m_btnDown.MouseDoubleClick -= this.RepeatButton_MouseDoubleClick;
        }

        //设置 Value Minni Max ，短程变化
        public void SetValueMinMaxSmallChange(double min, double max, double smallchange)
        {
            // The slider coerces Value into the range after each of these assignments, so a value
            // outside the new limits moves to the nearest limit.
            m_Slider.Minimum = min;
            m_Slider.Maximum = max;
            m_Slider.SmallChange = smallchange;
        }

        #region
        public void BindParameter(string pathValue, string pathString)
        {
            Binding b = new Binding(pathValue);
            // TwoWay sends button and slider changes back to the source path on the DataContext.
            b.Mode = BindingMode.TwoWay;
            m_Slider.SetBinding(Slider.ValueProperty, b);

            //控件显示的string
            Binding strB = new Binding(pathString);
            m_textBlock.SetBinding(TextBlock.TextProperty, strB);
        }

        public void SetToolTipText(string str)
        {
            // Each call assigns a new ToolTip, replacing any earlier one.
            ToolTip toolTip = new ToolTip();
            toolTip.Content = str;
            this.ToolTip = toolTip;
        }
        #endregion

    }
}

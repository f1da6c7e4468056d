/*
 * Modal dialog that edits the distance unit and the temperature used for delay conversion. The
 * caller fills DelayUnit, Temperature and TemperatureScale before ShowDialog, and reads them back
 * only when it returns true. Temperature is always held in Celsius, and Fahrenheit is only a
 * display form. m_rdbCG_Checked and m_rdbFH_Checked render the value into the text box in the
 * chosen scale. m_tbValue_TextChanged cleans the typed text, converts it back to Celsius, and
 * enables OK only within -30 to 50 °C.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WPFHelper;


namespace MELDARIA.DelayCtrl
{
    /// <summary>
    /// DelayOption.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DelayOptionDlg : Window
    {
        /// <summary>
        /// Overwritten from the unit radio buttons when OK is clicked.
        /// </summary>
        public  DELAYUNIT               DelayUnit           { get; set; }
        /// <summary>
        /// Celsius value. It is rewritten on every parsable edit, even when the value is out of
        /// range.
        /// </summary>
        public  double                  Temperature         { get; set; }
        public  TEMPERATURESCALE        TemperatureScale    { get; set; }


        public DelayOptionDlg()
        {
            try { 
                InitializeComponent();

                m_gbDistance.Header                                     = D2K.Data.Properties.Resources.DELAY_DISTANCE;
                m_rdbMeter.Content                                      = D2K.Data.Properties.Resources.DELAY_METER_A;
                m_rdbInch.Content                                       = D2K.Data.Properties.Resources.DELAY_INCH_A;
                m_rdbFeet.Content                                       = D2K.Data.Properties.Resources.DELAY_FEET_A;

                m_gbTemperature.Header                                  = D2K.Data.Properties.Resources.DELAY_TEMPERATURE;
                m_rdbCG.Content                                         = D2K.Data.Properties.Resources.DELAY_CENTIGRADE_A;
                m_rdbFH.Content                                         = D2K.Data.Properties.Resources.DELAY_FAHRENHEIT_A;

                m_btnOK.Content                                         = D2K.Data.Properties.Resources.OK;
                m_btnCancel.Content                                     = D2K.Data.Properties.Resources.CANCEL;
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try { 
                // The unit radio starts from the application entity's current DelayUnit. A unit
                // without a matching case, such as ms, leaves all three unchecked.
                switch(MainControlProcessor.GetInstance().Interface.GetApplicationEntity().DelayUnit)
                {
                case DELAYUNIT.meters: m_rdbMeter.IsChecked  = true; break;
                case DELAYUNIT.inches: m_rdbInch.IsChecked    = true; break;
                case DELAYUNIT.feet: m_rdbFeet.IsChecked    = true; break;
                }

                // A scale matching neither case checks no radio, so the text box keeps its XAML
                // content.
                switch(TemperatureScale)
                {
                case TEMPERATURESCALE.Centigrade:   m_rdbCG.IsChecked   = true; break;
                case TEMPERATURESCALE.Fahrenheit:   m_rdbFH.IsChecked   = true; break;
                }
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }

        }

        /// <summary>
        /// Only the unit is gathered here. Temperature and TemperatureScale are already kept
        /// current by the other handlers.
        /// </summary>
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            try { 
                // Inch and feet are tested first, so any other state, including no radio checked,
                // saves meters.
                if (m_rdbInch.IsChecked == true) DelayUnit  = DELAYUNIT.inches;
                else if (m_rdbFeet.IsChecked == true) DelayUnit = DELAYUNIT.feet;
                else DelayUnit                              = DELAYUNIT.meters;

                // Setting DialogResult on a window shown with ShowDialog makes ShowDialog return
                // true.
                DialogResult                                = true;

                Close();
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }

        }

        private void m_rdbCG_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                TemperatureScale                = TEMPERATURESCALE.Centigrade;

                // Shows the stored Celsius value with three decimals, for example 25 becomes
                // "25.000".
                m_tbValue.Text                  = string.Format("{0:F3}", Temperature);
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        private void m_rdbFH_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                TemperatureScale                = TEMPERATURESCALE.Fahrenheit;
                // Displays the Celsius value converted to Fahrenheit. For example, 25 °C gives 25
                // * 1.8 + 32 = 77, shown as "77.000". Temperature itself stays in Celsius.
                m_tbValue.Text                  = string.Format("{0:F3}", Temperature * 1.8 + 32);
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        private void m_tbValue_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox                 objTBox                     = e.OriginalSource as TextBox;
                if (objTBox != null) objTBox.SelectAll();
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

        private void m_tbValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Removes every character except digits, dots and minus signs. For example,
                // "a-1b2.5" becomes "-12.5".
                string                  sValue                          = Regex.Replace(m_tbValue.Text, @"[^0-9\.\-]", string.Empty, RegexOptions.Compiled);

                // Shortens each pair of dots to one, for example "1..5" becomes "1.5". "1...5"
                // becomes "1..5", which then fails to parse and disables OK.
                sValue = sValue.Replace("..", ".");
                // Keeps a minus only if it was the first character and drops all others. So "1-2"
                // becomes "12" and "-1-2" becomes "-12".
                string                  sSign                           = sValue.Length > 0 && sValue[0] == '-' ? "-" : string.Empty;
                sValue = sSign + sValue.Replace("-", string.Empty);

                double                  fTemperature;
                bool                    bResult                         = double.TryParse(sValue, out fTemperature);

                if (bResult == true)
                {
                    // Text typed in Fahrenheit is stored in Celsius. For example, 77 gives (77 -
                    // 32) / 1.8 = 25.
                    if (m_rdbFH.IsChecked == true) fTemperature         = (fTemperature - 32) / 1.8;

                    Temperature                                         = fTemperature;

                    // The range check is inclusive and in Celsius, so Fahrenheit input is accepted
                    // from -22 to 122.
                    bResult                                             = -30 <= Temperature && Temperature <= 50;
                }
                
                // Rewrites the box only when cleaning changed something. The Text assignment
                // raises TextChanged again, and that pass finds nothing to change, so there is no
                // loop. The caret moves left by the number of removed characters: typing "a" after
                // "12" gives "12a" with caret 3, one character is removed, and the caret lands at
                // 2.
                if (sValue != m_tbValue.Text)
                {
                    int             nSelectionStart             = m_tbValue.SelectionStart;

                    int             nRemoveLen   = m_tbValue.Text.Length - sValue.Length;
                    int             nSetCaretPos = nSelectionStart - nRemoveLen;

                    m_tbValue.Text                                      = sValue;
                    m_tbValue.SelectionStart                            = nSetCaretPos;
                }

                // OK is enabled only when parsing succeeded and the Celsius value is in range.
                m_btnOK.IsEnabled                   = bResult;
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }

    }
}

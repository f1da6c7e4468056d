/*
 * Column header for a row of strips; the bool constructor picks trim captions (gain and polarity)
 * when true and fader captions (fader level and on/off) otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.FaderCtrl
{
    public partial class FaderAllName : UserControl
    {
        public FaderAllName()
        {
            InitializeComponent();
        }

        public FaderAllName(bool bTrim)
        {
            try
            {
                InitializeComponent();

                m_txt3.Text = bTrim ? "Gain(dB)" : "Fader(dB)";
                m_txt4.Text = bTrim ? "Polarity" : "On/Off";
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                // Logged, then passed on to the code creating the header.
                throw e;
            }
        }
    }
}

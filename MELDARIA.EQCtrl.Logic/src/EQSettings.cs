/*
 * Holds the equalizer display preferences for the whole process in one shared instance: whether
 * frequency steps are fine, the gain step size, the Q display mode and the per-channel line
 * colors. The constructor reads the first three from the application's profile section and the
 * finalizer writes them back, while colors live only in memory. Changing the display mode or a
 * color bumps a counter and raises PropertyChanged. The Bind methods attach those counters one-way
 * to WPF elements, so a view can redraw whenever a counter moves.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.IO;

using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl.Logic
{
    public class EQSettings : System.ComponentModel.INotifyPropertyChanged
    {
        const string m_sKeyName = "EQSettings";
        /// <summary>
        /// Used with m_sKeyName as the profile location for every read and write below, so all runs
        /// of the same executable share these values.
        /// </summary>
        static readonly string m_sAppName =
            Path.GetFileNameWithoutExtension(ProfileHelper.GetAppPath());

        /// <summary>
        /// Static initializers run in textual order, so this must stay below m_sAppName, which the
        /// constructor reads; m_nQDispMode has no initializer, so the mode stored by the
        /// constructor is not overwritten afterwards.
        /// </summary>
        private static EQSettings m_instance = new EQSettings();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Registered with DependencyObject as owner so any FrameworkElement can carry it;
        /// BindDispOctaveModeChanged targets it with the mode counter.
        /// </summary>
        public static readonly DependencyProperty DispOctaveModeChangedProperty
            =  DependencyProperty.Register("DispOctaveModeChanged",
                                           typeof(uint),
                                           typeof(DependencyObject));
        public static readonly DependencyProperty ColorChangedProperty
            = DependencyProperty.Register("ColorChanged",
                                          typeof(uint),
                                          typeof(DependencyObject));
        #region variable descriptood
        //2013.01.07.For channelsearch-PNL
        protected uint m_nDispOctaveModeChanged;
        #endregion
        
        private bool m_bFreqIncrementsFine;
        /// <summary>
        /// Holds the gain step itself, 0.1 when fine and 0.5 otherwise; GetResolution and the
        /// finalizer turn it back into a flag by comparing with 0.1.
        /// </summary>
        private double m_bGainIncrements;
        
        #region show 1/6 octave or not color set
        /// <summary>
        /// Static and shared by all users; its 26 entries are reached as channels 1 to 26 through
        /// GetColor and SetColor.
        /// </summary>
        protected static Color[] m_colLine = new Color[]{
            Color.FromRgb(0xFF, 0x00, 0x00),
            Color.FromRgb(0x00, 0xFF, 0x00),
            Color.FromRgb(0x00, 0xFF, 0xFF),
            Color.FromRgb(0xFF, 0xFF, 0x00),
            Color.FromRgb(0xFF, 0x00, 0x80),
            Color.FromRgb(0x80, 0xFF, 0x80),
            Color.FromRgb(0x80, 0xFF, 0xFF),
            Color.FromRgb(0xFF, 0xFF, 0x80),

            Color.FromRgb(0xFF, 0x00, 0x00),
            Color.FromRgb(0x00, 0xFF, 0x00),
            Color.FromRgb(0x00, 0xFF, 0xFF),
            Color.FromRgb(0xFF, 0xFF, 0x00),
            Color.FromRgb(0xFF, 0x00, 0x80),
            Color.FromRgb(0x80, 0xFF, 0x80),
            Color.FromRgb(0x80, 0xFF, 0xFF),
            Color.FromRgb(0xFF, 0xFF, 0x80),

            Color.FromRgb(0xFF, 0x00, 0x00),
            Color.FromRgb(0x00, 0xFF, 0x00),
            Color.FromRgb(0x00, 0xFF, 0xFF),
            Color.FromRgb(0xFF, 0xFF, 0x00),
            Color.FromRgb(0xFF, 0x00, 0x80),
            Color.FromRgb(0x80, 0xFF, 0x80),
            Color.FromRgb(0x80, 0xFF, 0xFF),
            Color.FromRgb(0xFF, 0xFF, 0x80),

            Color.FromRgb(0xFF, 0x00, 0x00),
            Color.FromRgb(0x00, 0xFF, 0x00)
	    };
        #endregion

        #region variable description
        /// <summary>
        /// Tick counter, not a color: every color set increments it so the one-way binding sees a
        /// new value.
        /// </summary>
        private uint m_nColorChanged;
        private static QDispMode m_nQDispMode;
        #endregion

        #region basic method
        private EQSettings() {
            try {
                // A stored 0 means coarse and anything else fine; the default 1 applies when the
                // entry is missing.
                m_bFreqIncrementsFine =
                    ProfileHelper.GetProfileUInt(m_sAppName, m_sKeyName,
                                                 "FreqIncFine", 1) == 0 ? false : true;

                var bIsGainIncrements =
                    ProfileHelper.GetProfileUInt(m_sAppName, m_sKeyName,
                                                 "GainInc", 1) == 0 ? false : true;
                m_bGainIncrements = bIsGainIncrements ? 0.1 : 0.5;

                QDispMode nMode
                    = (QDispMode)ProfileHelper.GetProfileInt(m_sAppName, m_sKeyName,
                                                             "QDispMode", 0);
                // No handlers are attached yet during construction, so this only stores the static
                // mode and brings the mode counter to 1.
                SetQDispMode(nMode);
            }
            catch (Exception e) {
                // Fields keep whatever was assigned before the error, e.g. a gain step of 0.0,
                // which GetResolution reports as coarse.
                LoggingHelper.ErrorLog(e);
            }
        }
        /// <summary>
        /// Gain is saved as "1" only when the step is exactly 0.1, matching how the constructor
        /// reads it back.
        /// </summary>
        ~EQSettings() {
            ProfileHelper.WriteProfileString(m_sAppName, m_sKeyName,
                                             "FreqIncFine",
                                             (m_bFreqIncrementsFine ? "1" : "0"));
            ProfileHelper.WriteProfileString(m_sAppName, m_sKeyName,
                                             "GainInc",
                                             (m_bGainIncrements == 0.1 ? "1" : "0"));
            ProfileHelper.WriteProfileInt(m_sAppName, m_sKeyName,
                                          "QDispMode", (int)m_nQDispMode);
        }
        #endregion

        #region attribute
        public bool IsFreqIncrementsFine {
            get { return m_bFreqIncrementsFine; }
        }
        public double IsGainIncrements {
            get { return m_bGainIncrements; }
        }
        public uint ColorChanged {
            get { return m_nColorChanged; }
        }
        public uint DispOctaveModeChanged {
            get { return m_nDispOctaveModeChanged; }
        }
        #endregion

        public static EQSettings GetInstance() {
            return m_instance;
        }

       #region parameter resolution procedure
        public void GetResolution(ref bool bIsFineFreq, ref bool bIsFineGain) {
            bIsFineFreq = m_bFreqIncrementsFine;
            // Exact comparison holds because the field is only assigned the literals 0.1 or 0.5,
            // or left at 0.0.
            bIsFineGain = m_bGainIncrements == 0.1 ? true : false;
        }
        /// <summary>
        /// Raises no PropertyChanged, so bound views are not told; the profile is updated only when
        /// the finalizer runs.
        /// </summary>
        public void SetResolution(bool bIsFineFreq, bool bIsFineGain) {
            m_bFreqIncrementsFine = bIsFineFreq;
            m_bGainIncrements = bIsFineGain ? 0.1 : 0.5;
        }
        #endregion

        #region draw mode set procedure
        public QDispMode GetQDispMode() {
            return m_nQDispMode;
        }
        public void SetQDispMode(QDispMode newMode){
            m_nQDispMode = newMode;
            // The binding carries the counter, not the mode, so setting the same mode again still
            // signals a change.
            m_nDispOctaveModeChanged++;
            if(null != PropertyChanged) {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("DispOctaveModeChanged"));
            }
        }
        #endregion

        #region draw color set procedure
        public Color GetColor(int nChannel) {
            // Channels are 1-based: channel 1 is slot 0, and a channel outside 1 to 26 throws
            // IndexOutOfRangeException.
            return m_colLine[nChannel - 1];
        }
        public void SetColor(int nChannel, Color newColor) {
            m_colLine[nChannel - 1] = newColor;
            m_nColorChanged++;
            if(null != PropertyChanged) {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("ColorChanged"));
            }
        }
        public Color GetLastColor() {
            return m_colLine[m_colLine.Length - 1];
        }
        public void SetLastColor(Color newColor) {
            m_colLine[m_colLine.Length - 1] = newColor;
            m_nColorChanged++;
            if(null != PropertyChanged) {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("ColorChanged"));
            }
        }
        #endregion

        #region binding procedure
        /// <summary>
        /// With NotifyOnTargetUpdated set, the element raises TargetUpdated on each counter change
        /// and can then read GetQDispMode.
        /// </summary>
        public void BindDispOctaveModeChanged(FrameworkElement fwkElement) {
            Binding binding = new Binding("DispOctaveModeChanged");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            binding.NotifyOnTargetUpdated = true;
            fwkElement.SetBinding(DispOctaveModeChangedProperty, binding);
        }
        public void BindColorChanged(FrameworkElement fwkElement) {
            Binding binding = new Binding("ColorChanged");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            binding.NotifyOnTargetUpdated = true;
            fwkElement.SetBinding(ColorChangedProperty, binding);
        }
        #endregion
    }
}

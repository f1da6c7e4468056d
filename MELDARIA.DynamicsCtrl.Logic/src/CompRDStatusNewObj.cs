/*
 * Keeps a compressor channel's meter readings: pre and post peak and RMS levels plus a
 * gain-reduction value. Update computes them from raw levels and from the parent CompLevelerObj's
 * on state and gain. All levels start at the application's CompMeterThresholdMin floor, with
 * reduction at 0. Rather than notifying each reading, Update increments the CompStatus counter and
 * raises a change for CompStatus only when some stored value changed. Bindings therefore watch
 * CompStatus and then reread the other properties.
 */
using System;
using MELDARIA.WPFHelper;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.DynamicsCtrl.Logic
{
    public class CompRDStatusNewObj : System.ComponentModel.INotifyPropertyChanged
    {
        private int m_nPrePeakLevel;//Pre Peak Level.
        private int m_nPostPeakLevel;//Post Peak Level
        private int m_nPreRMSLevel;//Pre RMS Level
        private int m_nPostRMSLevel;//Post RMS Level
        private int m_nReduction;//Reduction Level
        /// <summary>
        /// Read on every Update for IsBoxOn and CompGain, so it must not be null.
        /// </summary>
        private CompLevelerObj _parent;

        /// <summary>
        /// Any failure while reading the starting floor from the application entity is logged and
        /// then rethrown to the caller.
        /// </summary>
        public CompRDStatusNewObj(CompLevelerObj parent)
        {
            try
            {
                _parent = parent;
                m_nPrePeakLevel = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin;
                m_nPostPeakLevel = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin;
                m_nPreRMSLevel = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin;
                m_nPostRMSLevel = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin;
                m_nReduction = 0;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary> Pre Peak Level </summary>
        public int PrePeakLevel
        {
            get { return this.m_nPrePeakLevel; }
        }

        /// <summary> Post Peak Level </summary>
        public int PostPeakLevel
        {
            get { return this.m_nPostPeakLevel; }
        }

        public int PreRMSLevel
        {
            get { return this.m_nPreRMSLevel; }
        }

        public int PostRMSLevel
        {
            get { return this.m_nPostRMSLevel; }
        }

        /// <summary> Reduction Level</summary>
        public int Reduction
        {
            get { return this.m_nReduction; }
        }

        /// <summary> Comp's Status </summary>
        public ulong CompStatus { get; private set; }

        /// <summary>
        /// Worked example with floor T, box on and gain 6. Pre peak T+10 gives nRMSPre -10, and
        /// since T+10 is at least T+6, a raw reduction of -4 becomes -10. The value -10 is not
        /// below nRMSPre, so it is kept, then clamped to the range T..0. Post peak is T+10 plus the
        /// raw -4, which is T+6.
        /// </summary>
        public void Update(int nNewPeakLevel, int nNewRMSLevel, int nNewReduction)
        {
            bool bOnOff = _parent.IsBoxOn;
            int nGainLevel = 0;

            // With the box off, the gain stays 0 and none of the gain or headroom adjustments
            // below apply.
            if (bOnOff)
                nGainLevel = _parent.CompGain;

            bool bChange = false;

            if (this.m_nPrePeakLevel != nNewPeakLevel)
            {
                this.m_nPrePeakLevel = nNewPeakLevel;
                bChange = true;
            }

            if (this.m_nPreRMSLevel != nNewRMSLevel)
            {
                this.m_nPreRMSLevel = nNewRMSLevel;
                bChange = true;
            }

            int nActualReduction = nNewReduction;
            int nRMSPre;

            if (bOnOff)
            {
                // Despite its name, this is computed from the peak level. It equals the floor
                // minus the pre peak, that is, minus the peak's height above the floor, and it is
                // used as a lower bound on the displayed reduction.
                nRMSPre = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin - this.m_nPrePeakLevel;

                // The gain is subtracted from the reduction only when the peak sits at least that
                // gain above the floor.
                if (this.m_nPrePeakLevel >= nGainLevel + MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin)
                    nActualReduction -= nGainLevel;

                if (nRMSPre <= 0)
                {
                    if (nActualReduction < nRMSPre)
                        nActualReduction = nRMSPre;
                }
            }

            // The reduction is held in the range floor..0: a positive value becomes 0, and
            // anything at or below the floor becomes the floor.
            if (nActualReduction > 0)
                nActualReduction = 0;
            else if (nActualReduction <= MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin)
                nActualReduction = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin;

            if (this.m_nReduction != nActualReduction)
            {
                this.m_nReduction = nActualReduction;
                bChange = true;
            }

            int nNewPeakLevel2;

            // The post levels use the raw nNewReduction, not the adjusted reduction, and are
            // floored at CompMeterThresholdMin.
            if (this.m_nPrePeakLevel + nNewReduction < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin)
                nNewPeakLevel2 = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin;
            else
                nNewPeakLevel2 = this.m_nPrePeakLevel + nNewReduction;

            if (this.m_nPostPeakLevel != nNewPeakLevel2)
            {
                this.m_nPostPeakLevel = nNewPeakLevel2;
                bChange = true;
            }

            int nNewRMSLevel2;
            if (this.m_nPreRMSLevel + nNewReduction < MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin)
                nNewRMSLevel2 = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().CompMeterThresholdMin;
            else
                nNewRMSLevel2 = this.m_nPreRMSLevel + nNewReduction;

            if (this.m_nPostRMSLevel != nNewRMSLevel2)
            {
                this.m_nPostRMSLevel = nNewRMSLevel2;
                bChange = true;
            }

            // The counter's value carries no meaning beyond changing, so one notification covers
            // all five readings.
            if (bChange == true)
            {
                this.CompStatus += 1;
                this.NotifyPropertyChange("CompStatus");
            }
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void NotifyPropertyChange(String sPropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(sPropertyName));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged
    }
}

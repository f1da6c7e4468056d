/*
 * Tracks the latest gate meter reading and raises PropertyChanged so WPF bindings can refresh, and
 * maps the processor's current user level to a ProtectionLevel. Update compares the new RMS level,
 * reduction and gate flag with the stored ones. A change in the flag raises its own notification,
 * while changes in the two levels only advance the GateStatus counter. The RMS level starts at the
 * application entity's GateMeterThreshMin, read from the processor singleton in the constructor.
 */
using System;
using System.ComponentModel;
using MELDARIA.WPFHelper;

namespace MELDARIA.D2K.Data
{
    public class GateStatusObj : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler m_propertyChanged;
        private int m_nReduction;
        private bool m_bGateClose;
        private int m_nRMSLevel;

        public GateStatusObj()
        {
            try
            {
                MELDARIA.ALControlLib.Entities.ApplicationEntity eApplication = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetApplicationEntity();
                m_nRMSLevel = eApplication.GateMeterThreshMin;
                m_nReduction = 0;
                m_bGateClose = false;
            }
            catch (Exception e)
            {
                // A failure reaching the processor is logged and rethrown, so no object is
                // created.
                LoggingHelper.ErrorLog(e);
                throw (e);
            }
        }

        public int RMSLevel { get { return (m_nRMSLevel); } }
        public int ReductionLevel { get { return (m_nReduction); } }
        public bool GateClose { get { return (m_bGateClose); } }

        /// <summary>
        /// This is a change counter rather than a status: it starts at 0 and rises by one for each
        /// Update that alters the RMS level or reduction.
        /// </summary>
        public ulong GateStatus { get; private set; }

        public void Update(int nNewRMSLevel, int nNewReduction, bool bGateOn)
        {
            bool bNotify = false;

            if (m_nRMSLevel != nNewRMSLevel)
            {
                m_nRMSLevel = nNewRMSLevel;
                bNotify = true;
            }

            if (m_nReduction != nNewReduction)
            {
                m_nReduction = nNewReduction;
                bNotify = true;
            }

            if (m_bGateClose != bGateOn)
            {
                m_bGateClose = bGateOn;
                NotifyPropertyChange("GateClose");
            }

            // RMSLevel and ReductionLevel never notify by their own names, so bindings must watch
            // GateStatus to re-read them. For example, an Update that moves the reduction from 0
            // to 5 and leaves the rest unchanged raises GateStatus once and takes it from 0 to 1.
            if (bNotify == true)
            {
                GateStatus++;
                NotifyPropertyChange("GateStatus");
            }
        }


        public void NotifyPropertyChange(string sPropertyName)
        {
            if (m_propertyChanged != null)
                m_propertyChanged(this, new PropertyChangedEventArgs(sPropertyName));
        }


        public event PropertyChangedEventHandler PropertyChanged
        {
            add { m_propertyChanged += value; }
            remove { m_propertyChanged -= value; }
        }
    }

    public class DataDynamic
    {
        /// <summary>
        /// This is read from the processor on every get. Only Administrator maps to Mid, and every other
        /// level maps to None.
        /// </summary>
        public static ProtectionLevel UserLogonLevel
        {
            get
            {
                MELDARIA.ALControlLib.Entities.UserLevelType eUserLevelType = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetCurrentUserLevel();
                switch (eUserLevelType)
                {
                    case MELDARIA.ALControlLib.Entities.UserLevelType.Administrator: return (ProtectionLevel.Mid);
                    default: return (ProtectionLevel.None);
                }
            }
        }
    }
}

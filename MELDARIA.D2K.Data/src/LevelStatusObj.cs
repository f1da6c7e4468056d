/*
 * Holds a level value that never goes below the application entity's LevelMin, which it reads from
 * the MainControlProcessor singleton at construction and again on each update, and raises
 * PropertyChanged for "Level" only when the clamped value actually changes.
 */
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.D2K.Data
{
    public class LevelStatusObj : System.ComponentModel.INotifyPropertyChanged
    {
        private int m_nLevel;
        public LevelStatusObj()
        {
            try
            {
                // Starts at the minimum level; any exception is logged and rethrown.
                m_nLevel = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().LevelMin;
            }
            catch (System.Exception err) { LoggingHelper.ErrorLog(err); throw err; }
        }
        public int Level
        {
            get { return m_nLevel; }
            set
            {
                UpdateLevel(value);
            }
        }
        public void UpdateLevel(int nNewLevel)
        {
            // The minimum is reread on every update, so with LevelMin 1 a value of 0 is stored as
            // 1.
            int nLevelMin = MainControlProcessor.GetInstance().Interface.GetApplicationEntity().LevelMin;
            if (nNewLevel < nLevelMin)
                nNewLevel = nLevelMin;
            // Equal values raise no event.
            if (m_nLevel != nNewLevel)
            {
                m_nLevel = nNewLevel;
                NotifyUpdatedLevel();
            }
        }
        public void NotifyPropertyChange(string sPropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(sPropertyName));
            }
        }
        public void NotifyUpdatedLevel()
        {
            NotifyPropertyChange("Level");
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}

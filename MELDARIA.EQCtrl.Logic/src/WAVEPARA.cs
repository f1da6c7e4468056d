/*
 * Plain value holder pairing a frequency with four cosine and sine fields.
 */
namespace MELDARIA.EQCtrl.Logic {
    internal struct WAVEPARA {
        public double dFreq;
        public double coswt;
        public double cos2wt;
        public double sinwt;
        public double sin2wt;
    }
}

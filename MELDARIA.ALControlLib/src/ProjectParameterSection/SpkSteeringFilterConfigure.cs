/*
 * Keeps eight steering filter entries, each with its own 120-value FIR coefficient array, and
 * resets them from a fixed default table. The constructor allocates every entry's array before
 * calling SetDefault, because SetDefault copies into those arrays rather than creating them, and
 * Copy replaces them with clones of another instance's arrays.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// 스피커 스티어링 필터 Parameter 클래스를 정의한다.
    /// </summary>
    public sealed class SpkSteeringFilterConfigure
    {
        /// <summary>
        /// Holds eight entries; the constructor and Copy loops count to 8.
        /// </summary>
        private MELDARIA.ALControlLib.Common.SpkSteeringFilterCfgTAG[] _param;

        /// <summary>
        /// Wrapped in a ReadOnlyCollection so the default values cannot be changed through it;
        /// SetDefault copies from it into each entry's array.
        /// </summary>
        private readonly ReadOnlyCollection<float> FIRCOEFF_DEFAULT = new ReadOnlyCollection<float>(new float[120]
            {
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 01f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
	00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 00f, 
            });

        /// <summary>
        /// Returns the array itself, so callers can read and change entries in place.
        /// </summary>
        public MELDARIA.ALControlLib.Common.SpkSteeringFilterCfgTAG[] Param { get { return this._param; } }


        /// <summary>
        /// 스피커 스티어링 필터 Configure를 생성한다.
        /// </summary>
        public SpkSteeringFilterConfigure()
        {
            this._param = new Common.SpkSteeringFilterCfgTAG[8]; 

            //We need to allocate the coefficients array.
            for (int i = 0; i < 8; i++)
            {
                this._param[i]._fircoeff = new float[120];
                
            }
            SetDefault();
        }

        /// <summary>
        /// 파라메터를 복사한다.
        /// </summary>
        public bool Copy(SpkSteeringFilterConfigure parameterClass)
        {
            if (parameterClass == null)
                return false;

            for( int i =0 ; i < 8; ++i)
            {
                // The whole entry is taken from the source first; the clone then puts a fresh copy
                // of the source's coefficients in this entry's _fircoeff.
                _param[i] = parameterClass.Param[i];
                _param[i]._fircoeff = (float[])parameterClass.Param[i]._fircoeff.Clone();
            }
            
            return true;
        }

        /// <summary>
        /// 디폴트로 초기화한다.
        /// </summary>
        public void SetDefault()
        {
            //All coefficients are 0 except for the center tap (index 59), so the FIR just goes through.
            foreach (var pm in this._param)
            {
                // CopyTo writes into the existing array, so each _fircoeff must already hold at
                // least 120 values.
                FIRCOEFF_DEFAULT.CopyTo(pm._fircoeff, 0);
            }
        }
    }
}

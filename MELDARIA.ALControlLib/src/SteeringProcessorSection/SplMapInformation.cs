using System;
using System.Collections.Generic;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.AppParameterSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    /// <summary>
    /// Steering 시뮬레이션의 SPL 맵 정보를 관리한다.
    /// </summary>
    public sealed class SplMapInformation
    {
        // 현재 SPL MAP
        private readonly Dictionary<uint, UInt16[,]>           _splMap        = new Dictionary<uint, UInt16[,]>();
        
        // Preset 별 SPL MAP, 인덱스 0 부터 31
        private readonly Dictionary<uint, UInt16[,]>[]         _savedSplMap   = new Dictionary<uint, UInt16[,]>[32];
        
        public SplMapInformation()
        {
            for (int i = 0; i < _savedSplMap.Length; ++i)
            {
                _savedSplMap[i] = new Dictionary<uint, UInt16[,]>();
            }
        }
        
        /// <summary>
        /// SPL MAP 값을 변경한다.
        /// </summary>
        /// <param name="h_pos">수평 위치.</param>
        /// <param name="v_pos">수직 위치.</param>
        /// <param name="freq">주파수.</param>
        /// <param name="spl_val">SPL 값.</param>
        public void SetSpl(int h_pos, int v_pos, uint freq, double spl_val)
        {
            // The array is indexed [v, h]. A value of 0 to 1 maps to 0 to 255, rounded up, and
            // negatives become 0. The frequency must already have a map from CreateSplMap, or the
            // indexer throws.
            _splMap[freq][v_pos, h_pos] = (UInt16)Math.Max(0, Math.Ceiling(spl_val * 255));
        }

        /// <summary>
        /// Steering 시뮬레이션의 SPL MAP 가상 정보를 생성한다.
        /// </summary>
        public void CreateSplMap( uint freq)
        {
            SteeringSimulateParameter simParam = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter;
            // This replaces any existing map for the frequency with a zeroed array sized from the
            // current simulation parameters.
            _splMap[freq] = new UInt16[simParam.SplMapHeight, simParam.SplMapWidth];
        }

        /// <summary>
        /// 현재의 SPL MAP 를 제거한다.
        /// </summary>
        public void RemoveSplMap(uint freq)
        {
            _splMap.Remove(freq);
        }

        /// <summary>
        /// 현재의 SPL MAP 정보를 모두 제거한다.
        /// </summary>
        public void ClearSplMap()
        {
            _splMap.Clear();
        }

        /// <summary>
        /// SPL MAP 정보를 검색한다.
        /// </summary>
        public UInt16[,] GetSplMap(uint freq)
        {
            try
            {
                if (_splMap.ContainsKey(freq))
                    return _splMap[freq];
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// SPL MAP 정보를 강제로 입력한다.
        /// </summary>
        public void SetSplMap(uint freq ,UInt16[,] spl_map)
        {
            // The array reference itself is stored, so later changes by the caller show through.
            _splMap[freq] = spl_map;
        }

        /// <summary>
        /// 현재의 SPL MAP 를 저장한다.
        /// </summary>
        public void SaveSplMap( UInt16 preset_number)
        {
            // Preset numbers 1 to 32 map to slots 0 to 31, and 0 or anything above 32 throws. The
            // saved slot shares the same array objects as the current map, so later SetSpl calls
            // also change the saved preset.
            Dictionary<uint, UInt16[,]> savedMaps = _savedSplMap[preset_number - 1];

            savedMaps.Clear();
            
            foreach (var item in _splMap)
            {
                savedMaps.Add( item.Key, item.Value);
            }
        }

        /// <summary>
        /// 지정된 포맷의 SPL MAP를 로딩한다.
        /// </summary>
        /// <param name="preset_number">SPL MAP 정보 번호.</param>
        public bool LoadSplMap(UInt16 preset_number)
        {
            _splMap.Clear();

            // The loaded arrays are shared with the saved slot, not copied.
            foreach (var item in _savedSplMap[preset_number -1 ])
            {
                _splMap.Add( item.Key, item.Value);
            }
            
            // Returns false for an empty preset. In that case the current map has already been
            // cleared.
            return ( _splMap.Count > 0);
        }

        /// <summary>
        /// 지정된 포맷의 SPL MAP를 폐기한다.
        /// </summary>
        public void TrashSplMap(UInt16 preset_number)
        {
            _savedSplMap[preset_number -1].Clear();
        }

        /// <summary>
        /// 저장된 SPL MAP를 검색한다.
        /// </summary>
        /// <param name="preset_number">0 : 현재 SPL Map , 1 ~ 32 : 저장된 SPL 맵.</param>
        /// <returns></returns>
        public IDictionary<uint, UInt16[,]> GetSavedSplMap(UInt16 preset_number)
        {
            // Preset 0 returns the live current dictionary, so changes to it alter the current
            // state directly.
            if (preset_number == 0)
            {
                return this._splMap;
            }
            else
            {
                return this._savedSplMap[preset_number-1];
            }
        }
    }
}

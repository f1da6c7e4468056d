/*
 * Holds one speaker compressor's settings in a single SpkCompCfgTAG value, and each public
 * property reads or writes exactly one of its fields. The constructor runs SetDefault, so a new
 * object starts from the default constants, and Copy moves every setting from another instance
 * through the same properties. Because the class is marked Serializable and _param is its only
 * instance field, serialization carries exactly the values held in _param.
 */
using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// 스피커 Compressor 설정 정보.
    /// </summary>
	[Serializable()]
    public sealed class SpkCompConfigure
    {
        /// <summary>
        /// Every default is zero except ATTACK_DEFAULT and RELEASE_DEFAULT, which set Attack to 9
        /// and Release to 10.
        /// </summary>
        private const byte TYPE_DEFAULT = 0;

        private const Int16 THRESH_DEFAULT = 0;

        private const byte RATIO_DEFAULT = 0;

        private const byte KNEETYPE_DEFAULT = 0;

        private const byte ATTACK_DEFAULT = 9;

        private const byte RELEASE_DEFAULT = 10;

        private const Int16 GAIN_DEFAULT = 0;

        private const byte USE_DEFAULT = 0;

        /// <summary>
        /// The properties below keep no state of their own, so setting any of them changes this
        /// value directly and reading returns what it holds.
        /// </summary>
        private MELDARIA.ALControlLib.Common.SpkCompCfgTAG _param;

		/// <summary>
		/// Type
		/// </summary>
        public byte Type
        {
            get
            {
                return _param._type;
            }
            set
            {
                _param._type = value;
            }
        }

		/// <summary>
		/// Thresh
		/// </summary>
        public Int16 Thresh
        {
            get
            {
                return _param._thresh;

            }
            set
            {
                _param._thresh = value;
            }
        }

		/// <summary>
		/// Ratio
		/// </summary>
        public byte Ratio
        {
            get
            {
                return _param._ratio;

            }
            set
            {
                _param._ratio = value;
            }
        }

		/// <summary>
		/// Kneetype
		/// </summary>
        public byte Kneetype
        {
            get
            {
                return _param._kneetype;

            }
            set
            {
                _param._kneetype = value;
            }
        }

		/// <summary>
		/// Attack
		/// </summary>
        public byte Attack
        {
            get
            {
                return _param._attack;

            }
            set
            {
                _param._attack = value;
            }
        }

		/// <summary>
		/// Release
		/// </summary>
        public byte Release
        {
            get
            {
                return _param._release;

            }
            set
            {
                _param._release = value;
            }
        }

		/// <summary>
		/// Gain
		/// </summary>
        public Int16 Gain
        {
            get
            {
                return _param._gain;

            }
            set
            {
                _param._gain = value;
            }
        }

		/// <summary>
		/// Use
		/// </summary>
        public byte Use
        {
            get
            {
                return _param._use;
            }
            set
            {
                _param._use = value;
            }
        }
		
		/// <summary>
		/// Configure Parameter.
		/// </summary>
        public SpkCompConfigure()
        {
            // Running SetDefault here makes Attack and Release start at 9 and 10 instead of
            // whatever _param held when the object was created.
            SetDefault();
        }

		/// <summary>
		/// 파라미터 값을 복사한다.
		/// </summary>
        public bool Copy(SpkCompConfigure parameterClass)
        {
            // A null source returns false and changes nothing; otherwise all eight settings are
            // copied and the result is true.
            if (parameterClass == null)
                return false;
            
            // The order of these assignments does not matter, since each property touches a
            // separate field of _param.
            Type = parameterClass.Type;
            Thresh = parameterClass.Thresh;
            Ratio = parameterClass.Ratio;
            Kneetype = parameterClass.Kneetype;
            Attack = parameterClass.Attack;
            Release = parameterClass.Release;
            Gain = parameterClass.Gain;
            Use = parameterClass.Use;
			return true;
        }

		/// <summary>
		/// 파라미터 값을 초기상태로 돌려놓는다.
		/// </summary>
        public void SetDefault()
        {
			// Resets all eight settings, so a freshly built object and one after SetDefault hold
			// the same values.
			Type = TYPE_DEFAULT;
            Thresh = THRESH_DEFAULT;
            Ratio = RATIO_DEFAULT;
            Kneetype = KNEETYPE_DEFAULT;
            Attack = ATTACK_DEFAULT;
            Release = RELEASE_DEFAULT;
            Gain = GAIN_DEFAULT;
            Use = USE_DEFAULT;
        }
    }

}

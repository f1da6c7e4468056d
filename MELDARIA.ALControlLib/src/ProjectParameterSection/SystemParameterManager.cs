using System;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// 시스템 파라미터 클래스
    /// </summary>
    public sealed class SystemParameterManager
    {
        /// <summary>
        /// 전원 인가 타임스탬프
        /// </summary>
        public UInt64 TimeStamp { get; set; }

        /// <summary>
        /// 생성자
        /// </summary>
        public SystemParameterManager()
        {
            // The timestamp is taken when the object is built, so each new instance records its
            // own creation time rather than a fixed default.
            SetDefault();
        }

        /// <summary>
        /// 플래그 정보를 복사하는 함수입니다.
        /// </summary>
        /// <param name="parameterClass">복사할 객체 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool Copy(SystemParameterManager parameterClass)
        {
            if (parameterClass == null) return false;
            // Only the timestamp is copied; a null source leaves the current value untouched and
            // reports failure.
            TimeStamp = parameterClass.TimeStamp;            
            return true;
        }

        /// <summary>
        /// 기본값으로 초기화하는 함수
        /// </summary>
        public void SetDefault()
        {
            // Resetting to defaults replaces the stored time with the current clock, so calling
            // this later changes the value.
            TimeStamp = UtilityProcessor.ConvertDateTime2Ulong(DateTime.Now);            
        }
    }
}

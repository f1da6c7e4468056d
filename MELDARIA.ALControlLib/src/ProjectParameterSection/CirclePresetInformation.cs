namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// CIRCLE PRESET INFORMATION 클래스
    /// </summary>
    public sealed class CirclePresetInformation
    {
        /// <summary>
        /// 고정상수모음
        /// </summary>
        public class Constant
        {
            /// <summary>
            /// CIRCLE PRESET 번호 상수
            /// </summary>
            public const int NUMBER_DEFAULT = 0;
            /// <summary>
            /// CIRCLE PRESET 이름 상수
            /// </summary>
            public const string NAME_DEFAULT = "";
        }
        /// <summary>
        /// CIRCLE PRESET 번호
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// CIRCLE PRESET 이름
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 생성자
        /// </summary>
        public CirclePresetInformation(int number)
        {
            // SetDefault resets Number to zero, so the number must be assigned after it or the
            // argument would be lost.
            SetDefault();
            Number = number;
        }

        /// <summary>
        /// 기본값으로 초기화하는 함수
        /// </summary>
        public void SetDefault()
        {
            // A cleared preset has number zero and an empty name; numbers handed out by the
            // manager start at one, so zero never matches a real preset slot.
            Number = Constant.NUMBER_DEFAULT;
            Name = Constant.NAME_DEFAULT;
        }

        /// <summary>
        /// 정보를 복사하는 함수입니다.
        /// </summary>
        /// <param name="parameterClass">복사할 객체 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool Copy(CirclePresetInformation parameterClass)
        {
            if (parameterClass == null)
                return false;

            // Copy replaces both fields, including Number, so the number given to the constructor
            // is overwritten by the source's number.
            Number = parameterClass.Number;
            Name = parameterClass.Name;

            return true;
        }
    }
}

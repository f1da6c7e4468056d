/*
 * Keeps one circle's settings: an id, a name, a fixed array of SYS_STACK_MAX stack ids with
 * _stackCnt counting the filled front slots, a selected preset number, and a preset manager and a
 * sync manager that it creates and holds. AddStack appends at the count and RemoveStack shifts
 * later ids down, so filled slots stay packed at the front and the rest hold STACK_DEFAULT. Copy
 * and SetDefault handle the plain fields and the stack array, then pass on to both managers.
 */
using System;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// Circle 한 개의 정보
    /// </summary>
    public sealed class CircleInformation
    {
        private const UInt16 ID_DEFAULT = 0;
        private const String NAME_DEFAULT = "";
        private const UInt16 STACK_CNT_DEFAULT = 0;
        /// <summary>
        /// Marks an empty stack slot; RemoveStack writes it into every slot past the count, and it
        /// also refuses 0 as an id to remove.
        /// </summary>
        private const UInt16 STACK_DEFAULT = 0;

        /// <summary>
        /// CIRCLE의 ID
        /// </summary>
        public UInt16 _id { get; set; }

        /// <summary>
        /// CIRCLE의 이름
        /// </summary>
        public String _name { get; set; }

        /// <summary>
        /// STACK의 수
        /// </summary>
        public UInt16 _stackCnt { get; set; }

        /// <summary>
        /// STACK 배열 (최대 4개)
        /// </summary>
        public UInt16[] _stack { get; private set; }

        /// <summary>
        /// Source에 의해서 선택된 Preset 번호.
        /// </summary>
        public UInt16 _currentPresetNumber { get; set; }

        public CirclePresetManager PresetManager { get; private set; }

        public CircleSyncManager CircleSyncManager { get; private set; }

        public CircleInformation()
        {
            // The array and both managers are created before SetDefault because SetDefault writes
            // into all three.
            _stack = new UInt16[Common.Constant.SYS_STACK_MAX];
            this.CircleSyncManager = new CircleSyncManager();
            this.PresetManager = new CirclePresetManager();
            SetDefault();
        }

        /// <summary>
        /// 멤버 값을 복사한다.
        /// </summary>
        public bool Copy(CircleInformation parameterClass)
        {
            // A null source returns false and leaves this object unchanged.
            if (parameterClass == null)
                return false;
            
            this._id = parameterClass._id;
            this._name = parameterClass._name;

            this._stackCnt = parameterClass._stackCnt;
            
            this._currentPresetNumber = parameterClass._currentPresetNumber;

            // Copies element by element into this object's own array, so the two instances do not
            // share stack storage; both arrays have SYS_STACK_MAX slots because the constructor
            // sizes them and the setter is private.
            for (int i = 0; i < Common.Constant.SYS_STACK_MAX; ++i)
            {
                this._stack[i] = parameterClass._stack[i];
            }
            this.PresetManager.ListCopy(parameterClass.PresetManager);
            this.CircleSyncManager.ListCopy(parameterClass.CircleSyncManager);
            return true;
        }

        /// <summary>
        /// 멤버 값을 디폴트로 돌려놓는다.
        /// </summary>
        public void SetDefault()
        {
            this._id = ID_DEFAULT;
            this._name = NAME_DEFAULT;
            this._stackCnt = STACK_CNT_DEFAULT;
            // The selected preset defaults to 1, not 0.
            this._currentPresetNumber = 1;

            for (int i = 0; i < Common.Constant.SYS_STACK_MAX; ++i)
            {
                this._stack[i] = STACK_DEFAULT;
            }
            this.PresetManager.SetDefault();
            this.CircleSyncManager.SetDefault();
        }

        /// <summary> 
        /// STACK을 Circle에 추가한다.
        /// </summary>
        public bool AddStack(StackInformation stack)
        {
            // Fails on null or when every slot is taken. The id goes into slot _stackCnt before
            // the count grows: with two stacks stored, it lands in slot 2 and the count becomes 3.
            if (stack == null || this._stackCnt >= Common.Constant.SYS_STACK_MAX)
                return false;
            
            this._stack[this._stackCnt++] = stack._id;
            
            return true;
        }

        /// <summary>
        /// STACK을 Circle에서 제거한다.
        /// </summary>
        public bool RemoveStack(UInt16 stack_id)
        {
            // Ids 0xFFFF and 0 are refused, as is any removal from an empty circle.
            if (stack_id == 0xFFFF || stack_id == 0x0000 || this._stackCnt <= 0)
                return false;

            // 삭제할 장치를 찾는다.
            for (UInt16 i = 0; i < this._stackCnt; ++i)
            {
                // Worked case with four slots [5, 7, 9, 0] and count 3, removing 7: 9 moves to
                // slot 1, slots 2 and 3 get STACK_DEFAULT, giving [5, 9, 0, 0] with count 2. The
                // inner loops advance i themselves, and the break ends the search after the first
                // match.
                if (this._stack[i] == stack_id)
                {
                    for (; i < this._stackCnt - 1; ++i)
                    {
                        this._stack[i] = this._stack[i + 1];
                    }

                    // 빈 STACK에 STACK_DEFAULT 값 입력
                    for (; i < Common.Constant.SYS_STACK_MAX; ++i)
                    {
                        this._stack[i] = CircleInformation.STACK_DEFAULT;
                    }

                    --this._stackCnt;

                    break;
                }
            }

            return true;
        }
    }
}

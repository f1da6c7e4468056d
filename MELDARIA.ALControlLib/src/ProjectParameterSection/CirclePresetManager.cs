using System.Collections.Generic;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// CIRCLE PRESET INFORMATION MANAGE 클래스
    /// </summary>
    public sealed class CirclePresetManager
    {
        /// <summary>
        /// CIRCLE PRESET 정보 리스트 HASH
        /// </summary>
        public SynchronizedCollection<CirclePresetInformation> ListCirclePresetInformation { get; private set; }

        /// <summary>
        /// 생성자
        /// </summary>
        public CirclePresetManager()
        {
            // The collection must exist before SetDefault runs, because SetDefault skips its work
            // when the list is null.
            ListCirclePresetInformation = new SynchronizedCollection<CirclePresetInformation>();
            SetDefault();
        }

        /// <summary>
        /// 기본값으로 초기화하는 함수
        /// </summary>
        public void SetDefault()
        {
            if (ListCirclePresetInformation != null)
            {
                // Clearing first keeps the list at exactly 32 entries when defaults are reapplied
                // to a populated list.
                ListClear();

                // Presets are numbered 1 to 32; for example i = 0 gives number 1 named "Preset 1",
                // and i = 31 gives "Preset 32".
                for (int i = 0; i < Common.Constant.SYS_SPK_PRESET_NUM; i++)
                {
                    CirclePresetInformation circlePreset = new CirclePresetInformation(i + 1);
                    // The constructor already sets this number; assigning it again keeps the name
                    // below in step with it.
                    circlePreset.Number = i + 1;
                    circlePreset.Name = string.Format("Preset {0}", circlePreset.Number);

                    ListCirclePresetInformation.Add(circlePreset);
                }
            }
        }

        /// <summary>
        /// CIRCLE PRESET 정보 HASH에 CIRCLE PRESET 정보를 추가하는 함수입니다.
        /// </summary>
        /// <param name="Item">CIRCLE PRESET 정보 클래스 객체 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool ListAdd(CirclePresetInformation Item)
        {
            bool result;

            if (Item == null)
                return false;

            // Locking SyncRoot keeps this add from interleaving with ListCopy, which clears and
            // refills the list under the same lock.
            lock (ListCirclePresetInformation.SyncRoot)
            {
                // Duplicates are not checked, so the same preset or the same number can be added
                // more than once; name lookups then see only the first match.
                ListCirclePresetInformation.Add(Item);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// CIRCLE PRESET 정보 HASH에 CIRCLE PRESET 정보를 삭제하는 함수입니다.
        /// </summary>
        /// <param name="Item">CIRCLE PRESET 정보 클래스 객체 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool ListRemove(CirclePresetInformation Item)
        {
            bool result;

            if (Item == null)
                return false;

            lock (ListCirclePresetInformation.SyncRoot)
            {
                // Returns false when the item is not in the list, matched by reference because the
                // class does not override equality.
                result = ListCirclePresetInformation.Remove(Item);
            }
            return result;
        }

        /// <summary>
        /// CIRCLE PRESET 정보 HASH에 CIRCLE PRESET 정보를 모두 삭제하는 함수입니다.
        /// </summary>
        private void ListClear()
        {
            lock (ListCirclePresetInformation.SyncRoot)
            {
                ListCirclePresetInformation.Clear();
            }
        }

        /// <summary>
        /// CIRCLE PRESET 정보 HASH의 CIRCLE PRESET 정보를 복사하는 함수입니다.
        /// </summary>
        /// <param name="parameterClass">CIRCLE PRESET 정보 HASH</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool ListCopy(CirclePresetManager parameterClass)
        {
            // The lock is held across the clear and refill so other threads never observe a
            // half-copied list; the re-entrant calls to ListClear and ListAdd take the same lock
            // again, which Monitor allows.
            lock (ListCirclePresetInformation.SyncRoot)
            {
                if (parameterClass == null)
                    return false;

                ListClear();

                // Entries are copied into new objects, so later edits to the source presets do not
                // affect this manager.
                SynchronizedCollection<CirclePresetInformation> hash = parameterClass.ListCirclePresetInformation;

                for (int i = 0; i < parameterClass.ListCirclePresetInformation.Count; i++)
                {
                    CirclePresetInformation circlePresetInformation = new CirclePresetInformation(i+1);
                    // A null entry in the source fails the copy; the list is then emptied rather
                    // than left partly filled.
                    if (!circlePresetInformation.Copy(hash[i]))
                    {
                        ListClear();
                        return false;
                    }
                    else
                    {
                        ListAdd(circlePresetInformation);
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// CIRCLE PRESET 정보 HASH의 CIRCLE PRESET NAME을 설정하는 함수입니다.
        /// </summary>
        /// <param name="preset_no">CIRCLE PRESET 번호</param>
        /// <param name="name">CIRCLE PRESET NAME 값</param>
        public void SetPresetName(ushort preset_no, string name)
        {
            lock (ListCirclePresetInformation.SyncRoot)
            {
                for (int i = 0; i < ListCirclePresetInformation.Count; i++)
                {
                    // Only the first preset with a matching number is renamed; an unknown number
                    // changes nothing and gives no signal.
                    if (ListCirclePresetInformation[i] != null && ListCirclePresetInformation[i].Number == preset_no)
                    {
                        ListCirclePresetInformation[i].Name = name;
                        break;
                    }  
                }
            }
        }

        /// <summary>
        /// CIRCLE PRESET 정보 HASH의 CIRCLE PRESET NAME을 반환하는 함수입니다.
        /// </summary>
        /// <param name="preset_no">CIRCLE PRESET 번호</param>
        /// <returns>설정된 CIRCLE PRESET NAME 값 반환</returns>
        public string GetPresetName(ushort preset_no)
        {
            // An empty string is returned when no preset has the given number, which cannot be
            // told apart from a preset whose name is empty.
            string name = string.Empty;

            lock (ListCirclePresetInformation.SyncRoot)
            {
                for (int i = 0; i < ListCirclePresetInformation.Count; i++)
                {
                    if (ListCirclePresetInformation[i] != null && ListCirclePresetInformation[i].Number == preset_no)
                    {
                        name = ListCirclePresetInformation[i].Name;
                        break;
                    }
                }
            }
            return name;
        }
    }
}

using MELDARIA.ALControlLib.Entities;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;

namespace MELDARIA.ALControlLib.LogProcessorSection
{
    /// <summary>
    /// LOG 검색 처리를 담당하는 객체
    /// </summary>
    public sealed class LogSearchProcessor
    {
        /// <summary>
        /// LOG 검색을 시작하는 함수입니다.
        /// </summary>
        /// <param name="findKey">LOG 검색 키</param>
        /// <param name="findVal">LOG 검색한 키에 대한 검색 대상 값</param>
        /// <param name="manager">LOGS 관리 클래스 포인터</param>
        /// <param name="entity">LOG 표시 관리 클래스 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public static bool StartSearch(ushort findKey, ulong findVal, LogManager manager, LogEntityManager entity)
        {
            // The result list is cleared before the scan, so it holds only the matches from this
            // search.
            if (manager == null || entity == null)
            {
                return false;
            }

            entity.Clear();

            // LOGS 내역에 대해서 검색을 수행함
            int max_cnt = manager.GetRecordCount();

            for (int i = 0; i < max_cnt; i++)
            {
                LogInformation log = manager.GetRecord(i);
                if (IsSearchLog(findKey, findVal, log))
                {
                    // 상태 목록에 검색된 건을 추가함
                    entity.AddLog(log);
                }
            }
            return true;
        }

        /// <summary>
        /// LOG 검색이 중지되었음을 알리는 함수입니다.
        /// </summary>
        /// <param name="entity">LOG 표시 관리 클래스 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public static bool StopSearch(LogEntityManager entity)
        {
            if (entity == null)
            {
                return false;
            }

            // 상태 목록을 초기화함
            entity.Clear();
            return true;
        }

        /// <summary>
        /// LOG 삭제시 검색된 목록에서도 삭제하는 함수입니다.
        /// </summary>
        /// <param name="record">삭제할 LOG 자료구조 포인터</param>
        /// <param name="entity">LOG 표시 관리 클래스 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public static bool DeleteSearchLog(LogInformation record, LogEntityManager entity)
        {
            if (record == null || entity == null)
            {
                return false;
            }
            return entity.RemoveLog(record);
        }

        /// <summary>
        /// LOG 전체 삭제시 검색된 목록에서도 삭제하는 함수입니다.
        /// </summary>
        /// <param name="entity">LOG 표시 관리 클래스 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public static bool DeleteAllSearchLog(LogEntityManager entity)
        {
            if (entity == null)
            {
                return false;
            }

            entity.Clear();
            return true;
        }

        /// <summary>
        /// LOG 검색 키와 대상 정보를 비교하여 LOG 검색 여부를 알려주는 함수입니다.
        /// </summary>
        /// <param name="findKey">LOG 검색 키</param>
        /// <param name="findVal">LOG 검색 대상 값</param>
        /// <param name="record">LOG 값</param>
        /// <returns>성공/실패 여부 반환</returns>
        private static bool IsSearchLog(ushort findKey, ulong findVal, LogInformation record)
        {
            if (record == null)
            {
                return false;

            }
            // 검색 조견에 따름
            bool ret = false;

            // An unrecognised key matches nothing, so the search returns true with an empty result
            // list.
            if (findKey == (ushort)LogSearchInfoTypeENUM.All)
            {
                ret = true;
            }
            // 년도 검색
            else if (findKey == (ushort)LogSearchInfoTypeENUM.DateYear)
            {
                // Only the masked byte of the packed date is compared; MONTH and DAY widen the
                // mask by one byte each, so a month match also requires the same year and a day
                // match the same year and month.
                ret = ((findVal & 0x0000FF0000000000UL) == (record._date & 0x0000FF0000000000UL));
            }
            // 월 검색
            else if (findKey == (ushort)LogSearchInfoTypeENUM.DateMonth)
            {
                ret = ((findVal & 0x0000FFFF00000000UL) == (record._date & 0x0000FFFF00000000UL));
            }
            // 일 검색
            else if (findKey == (ushort)LogSearchInfoTypeENUM.DateDay)
            {
                ret = ((findVal & 0x0000FFFFFF000000UL) == (record._date & 0x0000FFFFFF000000UL));
            }
            // 사용자 검색
            else if (findKey == (ushort)LogSearchInfoTypeENUM.User)
            {
                // The search value is cut to 16 bits before comparing, so any higher bits of
                // findVal are ignored.
                ret = ((ushort)findVal == record._user);
            }
            // 동작 검색
            else if (findKey == (ushort)LogSearchInfoTypeENUM.Operation)
            {
                ret = ((ushort)findVal == record._operation);
            }
            // 스택 검색
            else if (findKey == (ushort)LogSearchInfoTypeENUM.Stack)
            {
                ret = ((ushort)findVal == record._stack);
            }
            // 스피커 검색
            else if (findKey == (ushort)LogSearchInfoTypeENUM.Speaker)
            {
                ret = ((ushort)findVal == record._speaker);
            }
            return ret;
        }
    }
}

using System;
using System.Linq;

using MELDARIA.ALControlLib.Common;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.WpfLib.Common;

namespace MELDARIA.ALControlLib.ImpedimentProcessorSection
{
    /// <summary>
    /// 임피던스 불량체크 LOGS 위한 엔진 처리 클래스
    /// </summary>
    public sealed class ImpedimentProcessorEngine : IImpedimentProcessor
    {
        /// <summary>
        /// 임피던스 불량체크 LOGS 처리를 담당하는 객체
        /// </summary>
        private ImpedimentIOProcessor _ioProcessor;
        
        /// <summary>
        /// 임피던스 불량체크 LOGS 관리 클래스 포인터
        /// </summary>
        private ImpedimentManager _impLogs;
        
        /// <summary>
        /// 임피던스 불량체크 표시 관리 클래스 포인터
        /// </summary>
        private ImpedimentEntityManager _entity;
        
        /// <summary>
        /// 검색 시 LOGS 배타제어를 위해 사용하는 객체
        /// </summary>
        private object _lock;
        
        /// <summary>
        /// 임피던스 불량체크 LOGS 검색 키
        /// </summary>
        private ushort _findKey;
        
        /// <summary>
        /// 임피던스 불량체크 LOGS 검색한 키에 대한 검색 대상 값
        /// </summary>
        private ulong _findVal;

        /// <summary>
        /// 임피던스 불량체크 LOGS 관리 클래스 포인터
        /// </summary>
        public ImpedimentManager Logs
        {
            get { return _impLogs; }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="impMan">임피던스 불량체크 LOGS 관리 클래스 포인터</param>
        /// <param name="impIo">임피던스 불량체크 LOGS 처리를 담당하는 객체</param>
        public ImpedimentProcessorEngine(ImpedimentManager impMan, ImpedimentIOProcessor impIo)
        {
            // 임피던스 불량체크 LOGS 처리를 담당하는 객체
            if (impIo != null)
            {
                _ioProcessor = impIo;
            }

            // 임피던스 불량체크 LOGS 관리 클래스 포인터
            if (impMan != null)
            {
                _impLogs = impMan;
            }
            // The lock guards the log store and the saved search state; both null checks above
            // leave the fields null when an argument is null, and later calls will then throw.
            _lock = new object();
            _entity = null;
            _findKey = 0;
            _findVal = 0;
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS를 Import하는 함수입니다.
        /// </summary>
        /// <param name="impLogFileName">Import 파일 이름</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool Import(string impLogFileName)
        {
            if (impLogFileName == null)
            {
                return false;
            }

            lock (_lock)
            {
                // I/O 장치를 통해서 임피던스 불량체크 LOGS를 IMPORT함
                bool ret = _ioProcessor.Import(impLogFileName, _impLogs);

                // LOG 검색중이면 검색된 결과를 갱신함
                WpfUtility.BeginInvoke(UpdateSearchResult);

                return ret;
            }
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS를 Export하는 함수입니다.
        /// </summary>
        /// <param name="impLogFileName">Export 파일 이름</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool Export(string impLogFileName)
        {
            if (impLogFileName == null)
            {
                return false;
            }

            lock (_lock)
            {
                //I/O 장치를 통해서 임피던스 불량체크 LOGS를 EXPORT함
                return _ioProcessor.Export(impLogFileName, _impLogs);
            }
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS 현황에 기록을 추가하는 함수입니다.
        /// </summary>
        /// <param name="impediment">불량SPEAKER 스택</param>
        /// <param name="mode">수행모드 (1:임피던스 측정 2:임피던스만 표시)</param>
        /// <param name="stack">시스템 스택</param>
        /// <param name="speaker">스피커 주소</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool AddLog(ushort impediment, ushort mode, ushort stack, ushort speaker)
        {
            bool ret = false;

            lock (_lock)
            {
                // The filter is read from the project parameters on every call, so a changed
                // filter applies to the next log added.
                ImpedimentFilteringParameter filter = GetFilter();

                //임피던스 LOGS 필터 체크(조건: LOGS 고정 최대 건수)
                if (ImpedimentFilteringProcessor.CheckImpLogFilter(impediment, filter))
                {
                    DateTime now = DateTime.Now;
                    ulong lDate = UtilityProcessor.ConvertDateTime2Ulong(now);

                    // 임피던스 불량체크 LOGS에 추가
                    ImpLogInformation newImpLog = new ImpLogInformation()
                    {
                        Id = _impLogs.GetIdCounter(),
                        Date = lDate,
                        Impediment = impediment,
                        Mode = mode,
                        Stack = stack,
                        Speaker = speaker
                    };

                    ret = _impLogs.AddImpLog(newImpLog);

                    //성공한 경우 화면에 업데이트함
                    if (ret)
                    {
                        // LOG 검색중이면 검색된 결과를 갱신함
                        WpfUtility.BeginInvoke(UpdateSearchResult);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS에 한 개 항목을 삭제하는 함수입니다.
        /// </summary>
        /// <param name="id">LOG 구성 정보</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool DeleteImpedimentLog(UInt64 id)
        {
            lock (_lock)
            {
                ImpLogInformation impLog = _impLogs.FindImpLog(id);
                if (impLog != null && _entity != null)
                {
                    // The entry is removed from the shown search results first, while it can still
                    // be found by id.
                    ImpedimentSearchProcessor.DeleteSearchLog(impLog, _entity);
                }

                // The id is narrowed to 32 bits for deletion, so ids above that range would name a
                // different entry.
                return _impLogs.DeleteImpLog((UInt32)id);
            }
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS 화면상에 검색된 기록을 일괄 삭제하는 함수입니다.
        /// </summary>
        /// <param name="entity">LOGS</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool DeleteSearchedImpedimentLog(ImpedimentEntityManager entity)
        {
            if (entity != null)
            {
                // IDs are collected before the list is cleared, because clearing empties the
                // collection being read.
                var temp = entity.Collection.Select(item => item.ID).ToList();
                entity.Clear();

                lock (_lock)
                {
                    foreach (var item in temp)
                    {
                        // This runs under the lock, like the other delete paths, and the method
                        // returns false even after deleting.
                        _impLogs.DeleteImpLog((UInt32)item);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS 화면상에 모든 기록을 삭제하는 함수입니다.
        /// </summary>
        /// <returns>성공/실패 여부 반환</returns>
        public bool DeleteAllImpedimentLog()
        {
            lock (_lock)
            {
                if (_entity != null)
                {
                    // Results shown on screen are cleared along with the store, so no deleted
                    // entry stays displayed.
                    ImpedimentSearchProcessor.DeleteAllSearchLog(_entity);
                }
                return _impLogs.DeleteAllImpLog();
            }
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS 검색을 수행하는 함수입니다.
        /// </summary>
        /// <param name="findKey">검색 키</param>
        /// <param name="findVal">검색 값</param>
        /// <param name="entity">LOGS 표시 관리 클래스 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool StartSearch(ushort findKey, ulong findVal, ImpedimentEntityManager entity)
        {
            if (entity == null)
            {
                return false;
            }

            bool ret = false;

            lock (_lock)
            {
                ret = ImpedimentSearchProcessor.StartSearch(findKey, findVal, _impLogs, entity);
                if (ret)
                {
                    // The key, value and target list are kept so later imports and additions can
                    // repeat this search.
                    _findKey = findKey;
                    _findVal = findVal;
                    _entity = entity;
                }
            }
            return ret;
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS 검색을 중지하는 함수입니다.
        /// </summary>
        public void StopSearch()
        {
            lock (_lock)
            {
                if (ImpedimentSearchProcessor.StopSearch(_entity))
                {
                    // Clearing the target means UpdateSearchResult passes null and the repeated
                    // search does nothing.
                    _entity = null;
                }
            }
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS 검색시 결과를 업데이트하는 함수입니다.
        /// </summary>
        public void UpdateSearchResult()
        {
            // When no search is active _entity is null, so the search returns false without
            // touching anything.
            ImpedimentSearchProcessor.StartSearch(_findKey, _findVal, _impLogs, _entity);
        }

        /// <summary>
        /// 임피던스 불량체크 LOGS를 검색하는 함수입니다.
        /// </summary>
        /// <param name="findKey">검색 키</param>
        /// <param name="findVal">검색 대상 값</param>
        /// <param name="manager">임피던스 불량체크 검색 결과 리스트 클래스 포인터</param>
        /// <returns>성공/실패 여부 반환</returns>
        public bool SearchImpedimentLog(ushort findKey, ulong findVal, ImpedimentEntityManager manager)
        {
            if (manager == null)
            {
                return false;
            }

            lock (_lock)
            {
                // Year, month and day values are passed through unchanged; the other keys are cut
                // to 16 bits.
                if (findKey == (ushort)ImpLogSearchInfoTypeENUM.Id)
                {
                    // 번호 검색
                    UInt64 num = findVal;
                    return ImpedimentSearchProcessor.SearchImpLogId(num, _impLogs, manager);
                }
                else if (findKey == (ushort)ImpLogSearchInfoTypeENUM.DateYear)
                {
                    // 년도 검색
                    UInt64 year = findVal;
                    return ImpedimentSearchProcessor.SearchImpLogYear(year, _impLogs, manager);
                }
                else if (findKey == (ushort)ImpLogSearchInfoTypeENUM.DateMonth)
                {
                    // 월 검색
                    UInt64 month = findVal;
                    return ImpedimentSearchProcessor.SearchImpLogMonth(month, _impLogs, manager);
                }
                else if (findKey == (ushort)ImpLogSearchInfoTypeENUM.DateDay)
                {
                    // 일 검색
                    UInt64 day = findVal;
                    return ImpedimentSearchProcessor.SearchImpLogDay(day, _impLogs, manager);
                }
                else if (findKey == (ushort)ImpLogSearchInfoTypeENUM.Impediment)
                {
                    // 불량스피커 검색
                    UInt16 impediment = (UInt16)findVal;
                    return ImpedimentSearchProcessor.SearchImpLogImpediment(impediment, _impLogs, manager);
                }
                else if (findKey == (ushort)ImpLogSearchInfoTypeENUM.Mode)
                {
                    // 수행모드 검색
                    UInt16 mode = (UInt16)findVal;
                    return ImpedimentSearchProcessor.SearchImpLogMode(mode, _impLogs, manager);
                }
                else if (findKey == (ushort)ImpLogSearchInfoTypeENUM.Stack)
                {
                    // 스택 검색
                    UInt16 stack = (UInt16)findVal;
                    return ImpedimentSearchProcessor.SearchImpLogStack(stack, _impLogs, manager);
                }
                else if (findKey == (ushort)ImpLogSearchInfoTypeENUM.Speaker)
                {
                    // 스피커 검색
                    UInt16 speaker = (UInt16)findVal;
                    return ImpedimentSearchProcessor.SearchImpLogSpeaker(speaker, _impLogs, manager);
                }
            }

            return false;
        }

        /// <summary>
        /// 임피던스 LOGS 필터 정보를 얻어오는 함수입니다.
        /// </summary>
        /// <returns>임피던스 LOGS 필터 반환</returns>
        private ImpedimentFilteringParameter GetFilter()
        {
            return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.ImpedimentFilteringParameter;
        }

        /// <summary>
        /// 임피던스 LOGS 필터 설정 함수입니다.
        /// </summary>
        /// <param name="impLogFilter">설정할 임피던스 LOGS 필터</param>
        /// <returns>성공/실패 반환</returns>
        public bool SetImpedimentLogFilter(ImpedimentFilteringParameter impLogFilter)
        {
            if (impLogFilter == null)
            {
                return false;
            }

            ImpedimentFilteringParameter temp = GetFilter();
            // The shared filter object is updated in place, so every later GetFilter call sees the
            // new settings.
            temp.Copy(impLogFilter);
            return true;
        }
    }
}

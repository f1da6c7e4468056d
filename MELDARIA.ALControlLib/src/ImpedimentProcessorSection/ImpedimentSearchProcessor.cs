/*
 * Filters impediment log records held by an ImpedimentManager into an ImpedimentEntityManager
 * list. Each SearchImpLog method matches one field and walks the records from the last index to
 * the first, so the list fills in reverse record order. StartSearch walks forward instead and
 * leaves the test to IsSearchLog, which picks the field from an ImpLogSearchInfoTypeENUM key.
 * Every search returns false without changing anything when either argument is null; otherwise it
 * clears the list first, so a search with no hits leaves the list empty. StopSearch and
 * DeleteAllSearchLog empty the list, and DeleteSearchLog removes one record through RemoveLog.
 */
using System;
using System.Collections.Generic;

using MELDARIA.ALControlLib.Entities;
using static MELDARIA.ALControlLib.Interface.ALControlLibIF;

namespace MELDARIA.ALControlLib.ImpedimentProcessorSection
{
    public sealed class ImpedimentSearchProcessor
    {
        /// <summary>
        /// ログからIDにてコレクションする
        /// </summary>
        public static bool SearchImpLogId(UInt64 searchId, ImpedimentManager Logs, ImpedimentEntityManager dstList)
        {
            if ((Logs == null) || (dstList == null))
            {
                return false;
            }

            // Clearing happens before the scan, so results from an earlier search are never mixed
            // in with these.
            dstList.Clear();

            int count = Logs.GetRecordCount();
            // Counting down adds the highest index first; with three records, matches are added in
            // the order 2, 1, 0.
            for (int index = (count - 1); index >= 0; --index)
            {
                ImpLogInformation information = Logs.GetRecord(index);
                {
                    if (information == null)
                    {
                        // A null record from GetRecord is skipped and the search goes on.
                        continue;
                    }

                    // Unlike the date searches, this one compares the Id against the whole
                    // searchId value and uses no mask.
                    if (information.Id == searchId)
                    {
                        dstList.AddImpediment(information);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// ログから年で検索
        /// </summary>
        public static bool SearchImpLogYear(UInt64 searchDate, ImpedimentManager Logs, ImpedimentEntityManager dstList)
        {
            if ((Logs == null) || (dstList == null))
            {
                return false;
            }

            dstList.Clear();

            int count = Logs.GetRecordCount();

            for (int index = (count - 1); index >= 0; --index)
            {
                ImpLogInformation information = Logs.GetRecord(index);
                {
                    if (information == null)
                    {
                        continue;
                    }

                    //まず比較結果をいれる変数を定義
                    UInt64 compareValue;

                    //年月日時分秒の年だけだす
                    compareValue = (information.Date & 0x0000FF0000000000UL);

                    //比較実施
                    if (searchDate == compareValue)
                    {
                        // Reached only when searchDate equals the masked date, so searchDate must
                        // already hold only the bits under 0x0000FF0000000000 (bits 40 to 47); any
                        // other set bit in it prevents every match.
                        dstList.AddImpediment(information);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// ログから月で検索
        /// </summary>
        public static bool SearchImpLogMonth(UInt64 searchDate, ImpedimentManager Logs, ImpedimentEntityManager dstList)
        {
            if ((Logs == null) || (dstList == null))
            {
                return false;
            }

            dstList.Clear();

            int count = Logs.GetRecordCount();

            for (int index = (count - 1); index >= 0; --index)
            {
                ImpLogInformation information = Logs.GetRecord(index);
                {
                    if (information == null)
                    {
                        continue;
                    }

                    //まず比較結果をいれる変数を定義
                    UInt64 compareValue;

                    //年月日時分秒の月だけだす
                    compareValue = (information.Date & 0x0000FFFF00000000UL);

                    //比較実施
                    if (searchDate == compareValue)
                    {
                        // Same rule with the mask 0x0000FFFF00000000: searchDate may carry only
                        // bits 32 to 47, the year and month bytes together.
                        dstList.AddImpediment(information);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// ログから日で検索
        /// </summary>
        public static bool SearchImpLogDay(UInt64 searchDate, ImpedimentManager Logs, ImpedimentEntityManager dstList)
        {
            if ((Logs == null) || (dstList == null))
            {
                return false;
            }
            dstList.Clear();

            int count = Logs.GetRecordCount();
            for (int index = (count - 1); index >= 0; --index)
            {
                ImpLogInformation information = Logs.GetRecord(index);
                {
                    if (information == null)
                    {
                        continue;
                    }

                    //まず比較結果をいれる変数を定義
                    UInt64 compareValue;

                    //年月日時分秒の日だけだす
                    compareValue = (information.Date & 0x0000FFFFFF000000UL);

                    //比較実施
                    if (searchDate == compareValue)
                    {
                        // With the mask 0x0000FFFFFF000000, searchDate may carry only bits 24 to
                        // 47, so a day search also fixes the year and month.
                        dstList.AddImpediment(information);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// ログからImpedimentで検索
        /// </summary>
        public static bool SearchImpLogImpediment(UInt16 searchImpediment, ImpedimentManager Logs, ImpedimentEntityManager dstList)
        {
            if ((Logs == null) || (dstList == null))
            {
                return false;
            }

            dstList.Clear();

            int count = Logs.GetRecordCount();
            for (int index = (count - 1); index >= 0; --index)
            {
                ImpLogInformation information = Logs.GetRecord(index);
                {
                    if (information == null)
                    {
                        continue;
                    }

                    if (information.Impediment == searchImpediment)
                    {
                        // Compared directly as UInt16 with the record's Impediment field; Mode,
                        // Stack and Speaker below work the same way on their own fields.
                        dstList.AddImpediment(information);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// ログからModeで検索
        /// </summary>
        public static bool SearchImpLogMode(UInt16 searchMode, ImpedimentManager Logs, ImpedimentEntityManager dstList)
        {
            if ((Logs == null) || (dstList == null))
            {
                return false;
            }

            dstList.Clear();

            int count = Logs.GetRecordCount();
            for (int index = (count - 1); index >= 0; --index)
            {
                ImpLogInformation information = Logs.GetRecord(index);
                {
                    if (information == null)
                    {
                        continue;
                    }

                    if (information.Mode == searchMode)
                    {
                        dstList.AddImpediment(information);
                    }
                }
            }
            return true;
        }       
        /// <summary>
        /// ログからStackで検索
        /// </summary>
        public static bool SearchImpLogStack(UInt16 searchStack, ImpedimentManager Logs, ImpedimentEntityManager dstList)
        {
            if ((Logs == null) || (dstList == null))
            {
                return false;
            }

            dstList.Clear();

            int count = Logs.GetRecordCount();
            for (int index = (count - 1); index >= 0; --index)
            {


                ImpLogInformation information = Logs.GetRecord(index);
                {
                    if (information == null)
                    {
                        continue;
                    }

                    if (information.Stack == searchStack)
                    {
                        dstList.AddImpediment(information);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// ログからSpeakerで検索
        /// </summary>
        public static bool SearchImpLogSpeaker(UInt16 searchSpeaker, ImpedimentManager Logs, ImpedimentEntityManager dstList)
        {
            if ((Logs == null) || (dstList == null))
            {
                return false;
            }

            dstList.Clear();

            int count = Logs.GetRecordCount();
            for (int index = (count - 1); index >= 0; --index)
            {
                ImpLogInformation information = Logs.GetRecord(index);
                {
                    if (information == null)
                    {
                        continue;
                    }

                    if (information.Speaker == searchSpeaker)
                    {
                        dstList.AddImpediment(information);
                    }
                }
            }
            return true;
        }



        /// <summary>
        /// Unlike the SearchImpLog methods, this walks from index 0 upward, so the list keeps
        /// record order, and it takes the search value as a UInt64 whatever the key.
        /// </summary>
        public static bool StartSearch(UInt16 findKey, UInt64 findVal, ImpedimentManager manager, ImpedimentEntityManager entity)
        {
            //引数チェック
            if (manager == null || entity == null)
            {
                return (false);
            }

            entity.Clear();

            var itemCount = manager.GetRecordCount();
            for (int i = 0; i < itemCount; ++i)
            {
                var record = manager.GetRecord(i);
                // IsSearchLog returns false for a null record, so null entries are skipped here as
                // well.
                if (IsSearchLog(findKey, findVal, record))
                {
                    entity.AddImpediment(record);
                }
            }
            return true;
        }



        /// <summary>
        /// Only the result list is cleared; the records in the ImpedimentManager are not touched.
        /// </summary>
        public static bool StopSearch(ImpedimentEntityManager entity)
        {
            //引数チェック
            if (entity == null)
            {
                return (false);
            }

            //一覧をクリアする
            entity.Clear();

            return true;
        }



        public static bool DeleteSearchLog(ImpLogInformation record, ImpedimentEntityManager entity)
        {
            //引数チェック
            if (record == null || entity == null)
            {
                return (false);
            }

            // Returns whatever RemoveLog reports; the record leaves the result list, not the
            // ImpedimentManager.
            return entity.RemoveLog(record);
        }


        public static bool DeleteAllSearchLog(ImpedimentEntityManager entity)
        {
            //引数チェック
            if (entity == null)
            {
                return (false);
            }

            entity.Clear();
            return true;
        }


        /// <summary>
        /// Returns true when record matches findVal in the field chosen by findKey; an unknown key
        /// or a null record gives false.
        /// </summary>
        private static bool IsSearchLog(UInt16 findKey, UInt64 findVal, ImpLogInformation record)
        {
            //引数チェック
            if (record == null)
            {
                return (false);
            }

            bool isHit = false;

            //ID
            if (findKey == (UInt16)ImpLogSearchInfoTypeENUM.Id)
            {
                // The cast keeps only the low 16 bits of findVal, so 0x10005 is compared as 5; the
                // same holds for Impediment, Mode, Stack and Speaker.
                isHit = ((UInt16)findVal == record.Id);
            }
            //年月日時分秒の年だけだす
            else if (findKey == (UInt16)ImpLogSearchInfoTypeENUM.DateYear)
            {
                // Both sides are masked here, so findVal may be a full timestamp: two dates with
                // the same byte under 0x0000FF0000000000 match even when their months differ.
                isHit = ((findVal & 0x0000FF0000000000UL) == (record.Date & 0x0000FF0000000000UL));
            }
            //年月日時分秒の月だけだす
            else if (findKey == (UInt16)ImpLogSearchInfoTypeENUM.DateMonth)
            {
                // Both values keep bits 32 to 47, so the year must match as well as the month.
                isHit = ((findVal & 0x0000FFFF00000000UL) == (record.Date & 0x0000FFFF00000000UL));
            }
            //年月日時分秒の日だけだす
            else if (findKey == (UInt16)ImpLogSearchInfoTypeENUM.DateDay)
            {
                // Bits 24 to 47 are kept, so the year, month and day must all match, while lower
                // bits are ignored.
                isHit = ((findVal & 0x0000FFFFFF000000UL) == (record.Date & 0x0000FFFFFF000000UL));
            }
            //Impediment
            else if (findKey == (UInt16)ImpLogSearchInfoTypeENUM.Impediment)
            {
                isHit = ((UInt16)findVal == record.Impediment);
            }
            //MODE
            else if (findKey == (UInt16)ImpLogSearchInfoTypeENUM.Mode)
            {
                isHit = ((UInt16)findVal == record.Mode);
            }
            //STACK
            else if (findKey == (UInt16)ImpLogSearchInfoTypeENUM.Stack)
            {
                isHit = ((UInt16)findVal == record.Stack);
            }
            //SPEAKER
            else if (findKey == (UInt16)ImpLogSearchInfoTypeENUM.Speaker)
            {
                isHit = ((UInt16)findVal == record.Speaker);
            }
            //すべて
            else if (findKey == (UInt16)ImpLogSearchInfoTypeENUM.All)
            {
                // All matches every non-null record, so StartSearch copies the whole log in order.
                isHit = true;
            }

            return (isHit);
        }

    }
}

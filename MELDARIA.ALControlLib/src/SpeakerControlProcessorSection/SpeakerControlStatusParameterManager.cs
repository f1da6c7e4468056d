/*
 * Decodes a speaker status packet into public fields: a unit ID header, the speaker status and
 * impediment words, then a sequence of numbered blocks for level, CompRd, gate, Cobra interface,
 * ducker and ducker priority data. Parse walks the byte array with one shared offset, passing it
 * by ref to the StatusParameterFormatProcessor helpers, each of which reads its part and advances
 * the offset. List-type blocks may repeat and are appended to their lists, while the Cobra and
 * ducker priority blocks write a single field. Clear sets everything back to zero and empties the
 * lists.
 */
using System.Collections.Generic;

namespace MELDARIA.ALControlLib.SpeakerControlProcessorSection
{
    /// <summary>
    /// スピーカ制御ステータスパラメータ管理クラス。
    /// </summary>
    public sealed class SpeakerControlStatusParameterManager
    {
        /// <summary>
        /// ユニットID(スピーカユニット：ID.)。
        /// </summary>
        public ushort UnitID;

        /// <summary>
        /// スピーカ動作ステータス。
        /// </summary>
        public ushort SpeakerStatus;

        /// <summary>
        /// スピーカ障害ステータス。
        /// </summary>
        public uint SpeakerImpediment;

        /// <summary>
        /// Level状態管理リスト。
        /// </summary>
        public List<ALControlLib.Common.SpeakerStatusConstant.LevelStatusTAG> LevelManager;

        /// <summary>
        /// CompRd状態管理リスト。
        /// </summary>
        public List<ALControlLib.Common.SpeakerStatusConstant.CompRdStatusTAG> CompRdManager;

        /// <summary>
        /// Gate状態管理リスト。
        /// </summary>
        public List<ALControlLib.Common.SpeakerStatusConstant.GateStatusTAG> GateManager;

        /// <summary>
        /// Cobra出力状態。
        /// </summary>
        public ALControlLib.Common.SpeakerStatusConstant.CobraNetStatusTAG CobraInterfaceStatus;

        /// <summary>
        /// Ducker状態管理リスト。
        /// </summary>
        public List<ALControlLib.Common.SpeakerStatusConstant.DuckerStatusTAG> DuckerManager;

        /// <summary>
        /// Ducker優先度状態。
        /// </summary>
        public ALControlLib.Common.SpeakerStatusConstant.DuckerPriorityStatusTAG DuckerPriority;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SpeakerControlStatusParameterManager()
        {
            this.LevelManager = new List<ALControlLib.Common.SpeakerStatusConstant.LevelStatusTAG>();
            this.CompRdManager = new List<ALControlLib.Common.SpeakerStatusConstant.CompRdStatusTAG>();
            this.GateManager = new List<ALControlLib.Common.SpeakerStatusConstant.GateStatusTAG>();
            this.DuckerManager = new List<ALControlLib.Common.SpeakerStatusConstant.DuckerStatusTAG>();
            // The lists must exist before Clear runs, because Clear empties them.
            this.Clear();
        }

        /// <summary>
        /// 初期化処理。
        /// </summary>
        public void Clear()
        {
            // Header
            this.UnitID = 0;
            // Body
            this.SpeakerStatus = 0;
            this.SpeakerImpediment = 0;
            this.ClearLevelList();
            this.ClearCompRdList();
            this.ClearGateList();
            this.ClearCobraStatus();
            this.ClearDuckerList();
            // The reset covers every field Parse writes, so calling Clear before Parse leaves only
            // the new packet's data.
            this.ClearDuckerPriority();
        }

        /// <summary>
        /// 解析処理。
        /// </summary>
        /// <param name="length">受信Byteカウンタ。</param>
        /// <param name="receive_data">受信Byte配列。</param>
        /// <returns>不正な情報チェック。</returns>
        public bool Parse(int length, byte[] receive_data)
        {
            // Offset into receive_data shared by every parse helper below; each call reads from
            // here and moves it forward, so the calls must stay in packet order.
            int receiveByteCounter = 0;

            // Update Header
            {
                // Unit ID
                this.UnitID = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatUnitID(receive_data, ref receiveByteCounter, length);
                // The parse treats a unit ID of 0xFFFF as failure and stops before reading the
                // body.
                if (this.UnitID == 0xFFFF)
                {
                    // Err
                    return false;
                }
            }

            // Update Body
            int result;
            ushort blockId;
            {
                // Status
                result = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatStatus(ref this.SpeakerStatus, receive_data, ref receiveByteCounter, length);
                // Each header helper returns 0 on success, and any other value aborts the whole
                // parse; fields already written, such as UnitID, keep their new values.
                if (result != 0)
                {
                    // Err
                    return false;
                }

                // Impediment
                result = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatImpediment(ref this.SpeakerImpediment, receive_data, ref receiveByteCounter, length);
                if (result != 0)
                {
                    // Err
                    return false;
                }

                // Blocks are read until the offset reaches length, so the loop relies on every
                // helper advancing the offset.
                while (receiveByteCounter < length)
                {
                    // Block ID
                    blockId = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatBlockID(receive_data, ref receiveByteCounter, length);
                    // A block ID of 0xFFFF ends the parse with false.
                    if (blockId == 0xFFFF)
                    {
                        // Err
                        return false;
                    }

                    // Block IDs 1 to 6 select the decoder; any other ID sets result to -1, which
                    // stops the loop and makes Parse return false.
                    switch (blockId)
                    {
                        // Parse never calls Clear, so list entries from earlier calls remain, and
                        // new ones are appended after them unless Clear is called first.
                        case 1:
                            {
                                // The struct's fields are zeroed first because C# requires a
                                // definitely assigned value before it can be passed by ref.
                                ALControlLib.Common.SpeakerStatusConstant.LevelStatusTAG value;
                                value._area = 0;
                                value._ch = 0;
                                value._rawLevel = 0;
                                result = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatLevel(ref value, receive_data, ref receiveByteCounter, length);
                                // An entry is appended only when its block decoded; a failed block
                                // leaves the list unchanged and ends the parse.
                                if (result == 0)
                                {
                                    // OK, parse success
                                    this.LevelManager.Add(value);
                                }
                            }
                            break;

                        case 2:
                            {
                                // Same pattern as the level block, with six fields zeroed before
                                // the call.
                                ALControlLib.Common.SpeakerStatusConstant.CompRdStatusTAG value;
                                value._area = 0;
                                value._ch = 0;
                                value._offset = 0;
                                value._rawPeak = 0;
                                value._rawRms = 0;
                                value._rawReduction = 0;
                                result = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatCompRd(ref value, receive_data, ref receiveByteCounter, length);
                                if (result == 0)
                                {
                                    // OK, parse success
                                    this.CompRdManager.Add(value);
                                }
                            }
                            break;

                        case 3:
                            {
                                // Gate entries follow the same zero, decode and append-on-success
                                // steps.
                                ALControlLib.Common.SpeakerStatusConstant.GateStatusTAG value;
                                value._ch = 0;
                                value._rawRms = 0;
                                value._rawReduction = 0;
                                value._gateClose = 0;
                                result = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatGate(ref value, receive_data, ref receiveByteCounter, length);
                                if (result == 0)
                                {
                                    // OK, parse success
                                    this.GateManager.Add(value);
                                }
                            }
                            break;

                        // The Cobra interface status is decoded straight into one field, so a
                        // second Cobra block in the same packet decodes over the first instead of
                        // adding to a list.
                        case 4:
                            // Cobra
                            result = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatCobraIF(ref this.CobraInterfaceStatus, receive_data, ref receiveByteCounter, length);
                            break;

                        case 5:
                            {
                                ALControlLib.Common.SpeakerStatusConstant.DuckerStatusTAG value;
                                value._ch = 0;
                                value._rawReduction = 0;
                                result = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatDucker(ref value, receive_data, ref receiveByteCounter, length);
                                if (result == 0)
                                {
                                    // OK, parse success
                                    this.DuckerManager.Add(value);
                                }
                            }
                            break;

                        // Ducker priority likewise writes one shared field rather than a list.
                        case 6:
                            // Ducker priority
                            result = ALControlLib.Common.StatusParameterFormatProcessor.ParseStatusParameterFormatDuckerPriority(ref this.DuckerPriority, receive_data, ref receiveByteCounter, length);
                            break;

                        default:
                            result = -1;
                            break;
                    }

                    // Breaking here stops at the first bad block; entries appended for earlier
                    // blocks of this packet stay in the lists.
                    if (result != 0)
                    {
                        // err
                        break;
                    }
                }

                // When the loop body never ran, result still holds the impediment helper's 0, so a
                // packet that ends right after the impediment word parses as success with no
                // blocks.
                if (result != 0)
                {
                    // Err
                    return false;
                }
            }

            // OK
            return true;
        }

        #region Private method

        /// <summary>
        /// Level状態管理リスト初期化処理。
        /// </summary>
        private void ClearLevelList()
        {
            // The clear helpers empty the lists in place, so references already read from the
            // public fields keep pointing at the live lists.
            LevelManager.Clear();
        }

        /// <summary>
        /// CompRd状態管理リスト初期化処理。
        /// </summary>
        private void ClearCompRdList()
        {
            CompRdManager.Clear();
        }

        /// <summary>
        /// Gate状態管理リスト初期化処理。
        /// </summary>
        private void ClearGateList()
        {
            GateManager.Clear();
        }

        /// <summary>
        /// Cobra出力状態を初期化に戻す。
        /// </summary>
        private void ClearCobraStatus()
        {
            this.CobraInterfaceStatus._currentIF = 0;
            this.CobraInterfaceStatus._primaryLink = 0;
            this.CobraInterfaceStatus._secondaryLink = 0;
        }

        /// <summary>
        /// Ducker状態管理リスト初期化処理。
        /// </summary>
        private void ClearDuckerList()
        {
            DuckerManager.Clear();
        }

        /// <summary>
        /// Ducker優先度状態を初期化に戻す。
        /// </summary>
        private void ClearDuckerPriority()
        {
            this.DuckerPriority._priority = 0;
        }

        #endregion Private method
    }
}

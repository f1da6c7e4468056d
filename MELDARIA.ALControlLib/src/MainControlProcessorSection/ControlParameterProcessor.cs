/*
 * Decodes a packed byte buffer of control parameters and writes the values into the speaker,
 * routing, static routing, static parameter and steering simulation objects the caller passes in.
 * ParseParameter walks the buffer from offset up to the exclusive end position length, reading one
 * block header at a time and handing the block to the private Parse*Block method for that header
 * value. Each block method checks its arguments again and prepares a local TAG value. The matching
 * ControlParameterFormatProcessor converter then decodes the block through the shared ref offset,
 * and the method stores the result in the target, turning channel or band numbers into array
 * positions where a lookup exists. Values are written as soon as each block decodes, so a failure
 * stops the walk but leaves earlier blocks applied. The static COBRA block also reads the project
 * held by the MainControlProcessor singleton to choose a per-stack slot.
 */
using System;
using System.Linq;
using MELDARIA.ALControlLib.Common;
using static MELDARIA.ALControlLib.Common.Enums;
using FilterType = MELDARIA.ALControlLib.Common.ControlParameterFormatProcessor.ControlFilterTypeConstant;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// Declares no fields and only static members, so all state lives in the arguments, plus the
    /// MainControlProcessor singleton read by the static COBRA block.
    /// </summary>
    public sealed class ControlParameterProcessor
    {
        #region メソッド

        // 制御パラメータ解析
        public static bool ParseParameter(
            ushort device_id,
            SpkConfigure spk,
            RoutingConfigure routing,
            RoutingStaticConfigure static_routing,
            StaticParameterManager static_param,
            SteeringSimulationInformation steering_sim,
            int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (null == routing) ||
                (null == static_routing) ||
                (null == static_param) ||
                (null == steering_sim) ||
                (length <= 0) ||
                (null == param_data))
            {
                // A zero or negative length leaves no end position to parse toward, so the call
                // fails before any target is touched. All five target objects must be non-null
                // even when the buffer only holds blocks for some of them.
                return false;
            }

            // メモリーフォーマットから値に解析
            while (offset < length)
            {
                // ヘッダ解析
                ushort header = ControlParameterFormatProcessor.ControlParameterFormatHeader2Value(param_data, ref offset, length);

                // 不正なパラメータ
                if (FilterType.INVALID_FILTER == header)
                {
                    // A header equal to INVALID_FILTER ends the walk at once with false. Values
                    // from blocks decoded earlier in the loop stay in the targets.
                    return false;
                }

                // parseSucceeded is true when the block parsed successfully and false when it
                // failed, matching the return value of the Parse*Block methods.
                bool parseSucceeded;

                // フォーマットに応じて解析処理を振り分ける
                switch (header)
                {
                    // ミュート
                    case FilterType.MUTE:
                        {
                            // offset goes in by ref, so the block method and its converter decide
                            // where the next header starts. The loop ends only once offset is no
                            // longer below length, so every block method must move offset forward
                            // on success.
                            parseSucceeded = ParseMuteBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // ゲイン
                    case FilterType.GAIN:
                        {
                            // Mute through delay, the five steering blocks, group and security all
                            // write into spk. Which block runs depends only on the header value,
                            // not on position in the buffer.
                            parseSucceeded = ParseGainBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // フィルタ
                    case FilterType.LPF_HPF:
                        {
                            parseSucceeded = ParseFilterBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // EQ
                    case FilterType.EQ:
                        {
                            // EQ blocks go to spk like the filter block. ParseEqBlock uses the
                            // decoded index directly as the Param subscript instead of going
                            // through GetIndex.
                            parseSucceeded = ParseEqBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // コンプレッサー
                    case FilterType.COMP:
                        {
                            parseSucceeded = ParseCompBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // バンドコンプレッサー
                    case FilterType.BAND_COMP:
                        {
                            parseSucceeded = ParseBandCompBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // ディレイ
                    case FilterType.DELAY:
                        {
                            parseSucceeded = ParseDelayBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // ステアリングゲイン
                    case FilterType.STEERING_GAIN:
                        {
                            parseSucceeded = ParseSteeringGainBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // ステアリングEQ
                    case FilterType.STEERING_EQ:
                        {
                            parseSucceeded = ParseSteeringEqBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // ステアリングディレイ
                    case FilterType.STEERING_DELAY:
                        {
                            parseSucceeded = ParseSteeringDelayBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // ステアリングフィルタ
                    case FilterType.STEERING_FILTER:
                        {
                            parseSucceeded = ParseSteeringFilterBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // ステアリングコンプレッサー
                    case FilterType.STEERING_COMP:
                        {
                            parseSucceeded = ParseSteeringCompBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // ステアリングシミュレーション
                    case FilterType.STEERING_SIMULATION:
                        {
                            // Steering simulation is the one steering header whose data goes to
                            // steering_sim instead of spk.
                            parseSucceeded = ParseSteeringSimulationBlock(steering_sim, ref offset, length, param_data);
                            break;
                        }

                    // オートミキサー
                    case FilterType.AUTO_MIX:
                        {
                            // Auto mix through COBRA bundle write into routing. The static COBRA
                            // selector and bundle headers further down use the same TAG layouts
                            // but write into static_routing instead.
                            parseSucceeded = ParseAutoMixBlock(routing, ref offset, length, param_data);
                            break;
                        }

                    // ゲート
                    case FilterType.GATE:
                        {
                            parseSucceeded = ParseGateBlock(routing, ref offset, length, param_data);
                            break;
                        }

                    // ダッカー
                    case FilterType.DUCKER:
                        {
                            parseSucceeded = ParseDuckerBlock(routing, ref offset, length, param_data);
                            break;
                        }

                    // フェーダー
                    case FilterType.FADER:
                        {
                            parseSucceeded = ParseFaderBlock(routing, ref offset, length, param_data);
                            break;
                        }

                    // マトリクス
                    case FilterType.MATRIX:
                        {
                            parseSucceeded = ParseMatrixBlock(routing, ref offset, length, param_data);
                            break;
                        }

                    // インプットセレクター
                    case FilterType.PROCESSOR_INPUT_SELECTOR:
                        {
                            parseSucceeded = ParseProcessorInputSelectorBlock(routing, ref offset, length, param_data);
                            break;
                        }

                    // COBRAインプットセレクター
                    case FilterType.COBRA_INPUT_SELECTOR:
                        {
                            // COBRA input selector blocks are per channel. The COBRA output
                            // selector and bundle blocks below each set a single configuration in
                            // routing.
                            parseSucceeded = ParseCobraInputSelectorBlock(routing, ref offset, length, param_data);
                            break;
                        }

                    // COBRAアウトプットセレクター
                    case FilterType.COBRA_OUTPUT_SELECTOR:
                        {
                            parseSucceeded = ParseCobraOutputSelectorBlock(routing, ref offset, length, param_data);
                            break;
                        }

                    // COBRAバンドル
                    case FilterType.COBRA_BUNDLE:
                        {
                            parseSucceeded = ParseCobraBundleBlock(routing, ref offset, length, param_data);
                            break;
                        }

                    // スタティックCOBRAコンフィグ
                    case FilterType.STATIC_COBRA:
                        {
                            // Only the static COBRA configuration uses device_id, which picks the
                            // stack whose priority slot is filled. It writes into static_param.
                            parseSucceeded = ParseStaticCobraBlock(device_id, static_param, ref offset, length, param_data);
                            break;
                        }

                    // スタティックCOBRAインプットセレクター
                    case FilterType.STATIC_COBRA_INPUT_SELECTOR:
                        {
                            // The three static COBRA blocks mirror the routing COBRA blocks above
                            // but target static_routing, so they do not change the routing object.
                            parseSucceeded = ParseStaticCobraInputSelectorBlock(static_routing, ref offset, length, param_data);
                            break;
                        }

                    // スタティックCOBRAアウトプットセレクター
                    case FilterType.STATIC_COBRA_OUTPUT_SELECTOR:
                        {
                            parseSucceeded = ParseStaticCobraOutputSelectorBlock(static_routing, ref offset, length, param_data);
                            break;
                        }

                    // スタティックCOBRAバンドル
                    case FilterType.STATIC_COBRA_BUNDLE:
                        {
                            parseSucceeded = ParseStaticCobraBundleBlock(static_routing, ref offset, length, param_data);
                            break;
                        }

                    // パワーオンメモリー
                    case FilterType.STATIC_POWER_ON_MEMORY:
                        {
                            // Power-on memory is the second block, besides static COBRA, that
                            // writes into static_param.
                            parseSucceeded = ParsePowerOnMemoryBlock(static_param, ref offset, length, param_data);
                            break;
                        }

                    // セキュリティ・グループ
                    case FilterType.GROUP:
                        {
                            // Group and security blocks both carry a nested filter id naming the
                            // speaker filter they apply to, and both write into spk.
                            parseSucceeded = ParseGroupBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // セキュリティ・レベル
                    case FilterType.SECURITY:
                        {
                            parseSucceeded = ParseSecurityBlock(spk, ref offset, length, param_data);
                            break;
                        }

                    // An unrecognised header sets parseSucceeded to false, so an unknown block aborts
                    // the whole parse rather than being skipped. Its length is not known here, so
                    // the cursor could not be moved past it anyway.
                    default:
                        {
                            parseSucceeded = false;
                            break;
                        }
                }

                // 解析エラーあり
                if (false == parseSucceeded)
                {
                    // Any failed block aborts the whole walk with false. There is no skip-ahead,
                    // and blocks already applied are not rolled back.
                    return false;
                }
            }

            // Reached once offset is no longer below length. If offset already starts at or past
            // length, no header is read and true is returned with every target untouched.
            return true;
        }


        // ミュート解析
        private static bool ParseMuteBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                // Besides the null checks, this guard requires 0 <= offset < length before
                // decoding. A header at the very end of the range with no body behind it therefore
                // fails here. Example: length 10, header read leaves offset at 10, and 10 >= 10
                // returns false.
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkMuteCfgTAG param;
            // The converter takes param by ref, and C# requires a ref argument to be definitely
            // assigned, so the only field is zeroed first. Declaring the local without new and
            // assigning its field is only allowed because SpkMuteCfgTAG is a value type.
            param._mute = (byte)0;

            // A return of 0 is success. Any other value counts as a decode failure, and nothing is
            // written to spk.
            int ret = ControlParameterFormatProcessor.ControlParameterFormatMute2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Only the mute byte is copied into the SpkMuteConfigure object spk already holds; the
            // TAG struct itself is not kept.
            spk.SpkMuteConfigure.Mute = param._mute;
            return true;
        }


        // ゲイン解析
        private static bool ParseGainBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkGainCfgTAG param;
            param._gain = (byte)0;
            // Both gain fields are zeroed because the whole struct must be assigned before it is
            // passed by ref.
            param._polarity = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatGain2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Gain and polarity are written only after a successful decode, so a failed gain block
            // leaves the previous pair in place.
            spk.SpkGainConfigure.Gain = param._gain;
            spk.SpkGainConfigure.Polarity = param._polarity;
            return true;
        }


        // フィルタ解析
        private static bool ParseFilterBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkFilterCfgTAG param;
            // index is a second ref output naming the filter the block is for. Its starting 0 only
            // satisfies definite assignment; the converter's result is what counts.
            byte index = (byte)0;
            param._type = (byte)0;
            param._freq = (byte)0;
            param._qindex1 = (byte)0;
            param._qindex2 = (byte)0;
            param._use = (byte)0;

            // One call fills both the filter number and the filter settings.
            int ret = ControlParameterFormatProcessor.ControlParameterFormatPf2Value(
                ref index,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // GetIndex turns the decoded filter number into a position in Param. A result of -1
            // means the number has no slot, and the block fails without writing.
            int array_index = spk.SpkFilterConfigure.GetIndex(index);
            if (-1 == array_index)
            {
                return false;
            }
            // The whole struct replaces the slot in one assignment: type, frequency, both Q
            // indexes and use flag. Because the TAG is a value type, Param receives a copy, and
            // the local is not linked to it afterwards.
            spk.SpkFilterConfigure.Param[array_index] = param;
            return true;
        }


        // EQ解析
        private static bool ParseEqBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkEqCfgTAG param;
            // index names the EQ band. It is zeroed only so it can be passed by ref.
            byte index = (byte)0;
            param._type = (byte)0;
            param._freq = (byte)0;
            param._gain = (byte)0;
            param._qindex = (byte)0;
            param._use = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatEQ2Value(
                ref index,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // The decoded index addresses Param directly, with no GetIndex translation between the
            // band number and the array position.
            spk.SpkEqConfigure.Param[index] = param;
            return true;
        }


        // コンプレッサー解析
        private static bool ParseCompBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkCompCfgTAG param;
            param._type = (byte)0;
            param._thresh = (byte)0;
            param._ratio = (byte)0;
            param._kneetype = (byte)0;
            param._attack = (byte)0;
            param._release = (byte)0;
            param._gain = (byte)0;
            param._use = (byte)0;

            // The compressor is a single instance per speaker, so no index is decoded. The eight
            // fields are then copied one by one into SpkCompConfigure.
            int ret = ControlParameterFormatProcessor.ControlParameterFormatComp2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // These property writes happen only after ret is 0, so a failed compressor block
            // changes none of the eight settings.
            spk.SpkCompConfigure.Type = param._type;
            spk.SpkCompConfigure.Thresh = param._thresh;
            spk.SpkCompConfigure.Ratio = param._ratio;
            spk.SpkCompConfigure.Kneetype = param._kneetype;
            spk.SpkCompConfigure.Attack = param._attack;
            spk.SpkCompConfigure.Release = param._release;
            spk.SpkCompConfigure.Gain = param._gain;
            spk.SpkCompConfigure.Use = param._use;
            return true;
        }


        // フルバンドコンプレッサー解析
        private static bool ParseBandCompBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkBandCompCfgTAG param;
            // The band compressor works per band, like the filter block: index selects the band
            // and GetIndex maps it to a Param position.
            byte index = (byte)0;
            param._freq = (byte)0;
            param._type = (byte)0;
            param._thresh = (byte)0;
            param._ratio = (byte)0;
            param._kneetype = (byte)0;
            param._attack = (byte)0;
            param._release = (byte)0;
            param._gain = (byte)0;
            param._use = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatBandComp2Value(
                ref index,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // A band number without a slot gives -1 and fails the block before Param is touched.
            int array_index = spk.SpkBandCompConfigure.GetIndex(index);
            if (-1 == array_index)
            {
                return false;
            }
            // The band's frequency is stored inside the struct together with its dynamics
            // settings, in one assignment.
            spk.SpkBandCompConfigure.Param[array_index] = param;
            return true;
        }


        // ディレイ解析
        private static bool ParseDelayBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkDelayCfgTAG param;
            // _delay is set from a plain 0 literal rather than a byte cast. The literal converts
            // implicitly to the field's type.
            param._delay = 0;
            param._use = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatDelay2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Delay and its use flag are set separately on the single SpkDelayConfigure object;
            // there is no per-channel slot.
            spk.SpkDelayConfigure.Delay = param._delay;
            spk.SpkDelayConfigure.Use = param._use;
            return true;
        }


        // ステアリングゲイン解析
        private static bool ParseSteeringGainBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkSteeringGainCfgTAG param;
            // The steering gain is a short, so it can hold negative values and values above 255,
            // unlike the byte fields of the plain gain block.
            param._gain = (short)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatSteeringGain2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Stored under SpkSteeringConfigure, apart from SpkGainConfigure, so a steering gain
            // block never changes the plain speaker gain.
            spk.SpkSteeringConfigure.SpkSteeringGainConfigure.Gain = param._gain;
            return true;
        }


        // ステアリングEQ解析
        private static bool ParseSteeringEqBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte steering_no = (byte)0;
            // steering_no is decoded together with the EQ settings and becomes the subscript for
            // the steering EQ array.
            SpkSteeringEqCfgTAG param;
            param._type = (byte)0;
            param._freq = (byte)0;
            param._gain = (byte)0;
            param._qindex = (byte)0;
            param._use = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatSteeringEQ2Value(
                ref steering_no,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // As in the plain EQ block, the decoded number is used as the array position without a
            // lookup.
            spk.SpkSteeringConfigure.SpkSteeringEqConfigure.Param[steering_no] = param;
            return true;
        }


        // ステアリングディレイ解析
        private static bool ParseSteeringDelayBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte ch = (byte)0;
            // ch is a steering channel number. SpkSteeringConfigure.GetChIndex maps it for the
            // steering delay, filter and compressor alike, so one channel lands at the same
            // position in all three arrays.
            SpkSteeringDelayCfgTAG param;
            param._delay = 0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatSteeringDelay2Value(
                ref ch,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // -1 means the channel has no steering slot, and the block fails before Param is
            // written.
            int array_index = spk.SpkSteeringConfigure.GetChIndex(ch);
            if (-1 == array_index)
            {
                return false;
            }
            spk.SpkSteeringConfigure.SpkSteeringDelayConfigure.Param[array_index] = param;
            return true;
        }


        // ステアリングフィルタ解析
        private static bool ParseSteeringFilterBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte ch = (byte)0;
            SpkSteeringFilterCfgTAG param;
            // A new 120-entry array is created for every steering filter block and passed inside
            // param. The copy loop below reads exactly 120 entries from it.
            param._fircoeff = new float[120];

            int ret = ControlParameterFormatProcessor.ControlParameterFormatSteeringFilter2Value(
                ref ch,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            int array_index = spk.SpkSteeringConfigure.GetChIndex(ch);
            if (-1 == array_index)
            {
                return false;
            }

            // 参照渡しの為、そんまま代入できない
            for (int i = 0; i < 120; i++)
            {
                // Assigning the whole struct would make the stored slot share this block's new
                // array. Copying element by element fills the array the slot already holds.
                // Param[array_index] is an array element, so ._fircoeff reaches the stored struct
                // itself, not a copy.
                spk.SpkSteeringConfigure.SpkSteeringFilterConfigure.Param[array_index]._fircoeff[i] = param._fircoeff[i];
            }

            // Every one of the 120 coefficients is overwritten on success, so nothing from the
            // previous filter stays in that channel.
            return true;
        }


        // ステアリングコンプレッサー解析
        private static bool ParseSteeringCompBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte ch = (byte)0;
            // The steering compressor has no type field, unlike SpkCompCfgTAG; its seven fields
            // are zeroed for the ref call.
            SpkSteeringCompCfgTAG param;
            param._thresh = (byte)0;
            param._ratio = (byte)0;
            param._kneetype = (byte)0;
            param._attack = (byte)0;
            param._release = (byte)0;
            param._gain = (byte)0;
            param._use = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatSteeringComp2Value(
                ref ch,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Same channel lookup as the steering delay and filter blocks. An unknown channel
            // fails the block.
            int array_index = spk.SpkSteeringConfigure.GetChIndex(ch);
            if (-1 == array_index)
            {
                return false;
            }
            // The whole decoded struct replaces the channel's slot as a copy.
            spk.SpkSteeringConfigure.SpkSteeringCompConfigure.Param[array_index] = param;
            return true;
        }


        // ステアリングシミュレーション解析
        private static bool ParseSteeringSimulationBlock(
            SteeringSimulationInformation sim,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == sim) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SteeringSimulationConfigureTAG param = new SteeringSimulationConfigureTAG();
            // Zeroes every nested field first: the space width, stack position, both audience
            // areas, the auto simulation flag and both beams. Anything the converter does not set
            // is then a known zero.
            param.space._width = 0;
            param.stack.base_point = (byte)0;
            param.stack.x_pos = (long)0;
            param.stack.y_pos = (long)0;
            param.stack.angle = (long)0;
            param.audience1.x_pos = (long)0;
            param.audience1.y_pos = (long)0;
            param.audience1.x_vec = (long)0;
            param.audience1.y_vec = (long)0;
            param.audience1._use = (byte)0;
            param.audience2.x_pos = (long)0;
            param.audience2.y_pos = (long)0;
            param.audience2.x_vec = (long)0;
            param.audience2.y_vec = (long)0;
            param.audience2._use = (byte)0;
            param.is_auto_simulation = (byte)0;
            param.beam1._angle = (long)0;
            param.beam1._band = (long)0;
            param.beam1._vd = (long)0;
            param.beam1._use = (byte)0;
            param.beam2._angle = (long)0;
            param.beam2._band = (long)0;
            param.beam2._vd = (long)0;
            param.beam2._use = (byte)0;

            // The simulation block has no channel or index; the whole configuration decodes in one
            // call.
            int ret = ControlParameterFormatProcessor.ControlParameterFormatSteeringSimulation2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // The decoded configuration is handed to sim.Set by ref in one call, instead of being
            // copied field by field into sim.
            sim.Set(ref param);
            return true;
        }


        // オートミキサー解析
        private static bool ParseAutoMixBlock(
            RoutingConfigure routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte in_channel_no = (byte)0;
            // in_channel_no is an input channel number. RouteMixerConfigure.GetChIndex maps it for
            // the auto mix, gate and ducker arrays alike, so one channel uses the same position in
            // all three.
            MixerAutoMixCfgTAG param;
            param._filter = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatAutoMix2Value(
                ref in_channel_no,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // -1 means the input channel has no mixer slot, and the block fails without writing.
            int array_index = routing.RouteMixerConfigure.GetChIndex(in_channel_no);
            if (-1 == array_index)
            {
                return false;
            }
            // Only the _filter byte is zeroed beforehand, so it is the only field this struct is
            // shown to carry. The decoded struct is copied into the channel's slot.
            routing.RouteMixerConfigure.MixerAutoMixConfigure.Param[array_index] = param;
            return true;
        }


        // ゲート解析
        private static bool ParseGateBlock(
            RoutingConfigure routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte in_channel_no = (byte)0;
            // The gate struct is zeroed field by field, keeping the field names as the type
            // defines them, so it can be passed by ref.
            MixerGateCfgTAG param;
            param._thresh = (byte)0;
            param._hystersis = (byte)0;
            param._depth = (byte)0;
            param._hold = (byte)0;
            param._atack = (byte)0;
            param._release = (byte)0;
            param._use = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatGate2Value(
                ref in_channel_no,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Uses the same mixer channel lookup as auto mix; an unmapped channel fails the block.
            int array_index = routing.RouteMixerConfigure.GetChIndex(in_channel_no);
            if (-1 == array_index)
            {
                return false;
            }
            // The full gate settings for the channel replace the slot in one copy.
            routing.RouteMixerConfigure.MixerGateConfigure.Param[array_index] = param;
            return true;
        }


        // ダッカー解析
        private static bool ParseDuckerBlock(
            RoutingConfigure routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte in_channel_no = (byte)0;
            // The ducker has a priority field that the gate lacks. All six fields are zeroed
            // before the ref call.
            MixerDuckerCfgTAG param;
            param._thresh = (byte)0;
            param._priority = (byte)0;
            param._depth = (byte)0;
            param._atack = (byte)0;
            param._release = (byte)0;
            param._use = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatDucker2Value(
                ref in_channel_no,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Same input-channel mapping as the gate and auto mix blocks.
            int array_index = routing.RouteMixerConfigure.GetChIndex(in_channel_no);
            if (-1 == array_index)
            {
                return false;
            }
            routing.RouteMixerConfigure.MixerDuckerConfigure.Param[array_index] = param;
            return true;
        }


        // フェーダーゲイン解析
        private static bool ParseFaderBlock(
            RoutingConfigure routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte in_channel_no = (byte)0;
            // A fader belongs to an input and output pair, so two channel numbers are decoded
            // along with the settings.
            byte out_channel_no = (byte)0;
            MixerFaderCfgTAG param;
            param._group = (byte)0;
            // _fader and _grtrim are sbyte, so they carry signed values, unlike the byte group and
            // use fields.
            param._fader = (sbyte)0;
            param._grtrim = (sbyte)0;
            param._use = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatFader2Value(
                ref in_channel_no,
                ref out_channel_no,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // This GetChIndex belongs to MixerFaderConfigure and takes both numbers, returning one
            // flat Param position, or -1 when the pair has no slot.
            int array_index = routing.RouteMixerConfigure.MixerFaderConfigure.GetChIndex(in_channel_no, out_channel_no);
            if (-1 == array_index)
            {
                return false;
            }
            // Group, fader level, group trim and use flag for that pair are replaced together.
            routing.RouteMixerConfigure.MixerFaderConfigure.Param[array_index] = param;
            return true;
        }


        // マトリクスゲイン解析
        private static bool ParseMatrixBlock(
            RoutingConfigure routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte in_channel_no = (byte)0;
            byte out_channel_no = (byte)0;
            // The matrix point gain is an sbyte, so it can be negative.
            MixerMatrixCfgTAG param;
            param._gain = (sbyte)0;
            param._use = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatMatrix2Value(
                ref in_channel_no,
                ref out_channel_no,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // The matrix looks up the input and output sides separately and uses a two-dimensional
            // Param, so both numbers must resolve. A -1 on either side fails the block.
            int array_index_in = routing.RouteMixerConfigure.MixerMatrixConfigure.GetInChIndex(in_channel_no);
            if (-1 == array_index_in)
            {
                return false;
            }
            int array_index_out = routing.RouteMixerConfigure.MixerMatrixConfigure.GetOutChIndex(out_channel_no);
            if (-1 == array_index_out)
            {
                return false;
            }
            // Example: if the input maps to 2 and the output to 5, the gain and use flag are
            // stored at Param[2, 5].
            routing.RouteMixerConfigure.MixerMatrixConfigure.Param[array_index_in, array_index_out] = param;
            return true;
        }


        // インプットセレクター解析
        private static bool ParseProcessorInputSelectorBlock(
            RoutingConfigure routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            RouteInputSelecctorTAG param;
            // The processor input selector is a single setting, so no channel number is decoded;
            // the three fields are zeroed for the ref call.
            param._physical = (byte)0;
            param._ch = (byte)0;
            param._gain = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatProcessorInputSelector2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Physical input, channel and gain are written as three separate properties on
            // RouteInputSelectorConfigure.
            routing.RouteInputSelectorConfigure.Physical = param._physical;
            routing.RouteInputSelectorConfigure.Ch = param._ch;
            routing.RouteInputSelectorConfigure.Gain = param._gain;
            return true;
        }


        // COBRAインプットセレクター解析
        private static bool ParseCobraInputSelectorBlock(
            RoutingConfigure routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte ch = (byte)0;
            // The static COBRA input selector block uses this same RouteCobraSelectorTAG layout
            // and lookup, but against static_routing.
            RouteCobraSelectorTAG param;
            param._enable = (byte)0;
            param._physicalNo = (byte)0;
            param._bundleCh = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatCobraInputSelector2Value(
                ref ch,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // GetChIndex maps the decoded channel to a position in the selector's Ch array; -1
            // fails the block.
            int array_index = routing.RouteCobraSelectorConfigure.GetChIndex(ch);
            if (-1 == array_index)
            {
                return false;
            }
            // Ch here is the array of per-channel selector entries, indexed by position, not a
            // channel number.
            routing.RouteCobraSelectorConfigure.Ch[array_index] = param;
            return true;
        }


        // COBRAアウトプットセレクター解析
        private static bool ParseCobraOutputSelectorBlock(
            RoutingConfigure routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            RouteOutputSelecctorTAG param;
            // The COBRA output selector is a single setting with only an enable byte and a
            // physical number.
            param._enable = (byte)0;
            param._physical = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatCobraOutputSelector2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            routing.RouteOutputSletectorConfigure.Enable = param._enable;
            // After enable and physical are stored, IsAdvancedMode is taken from the same enable
            // byte. Exactly 1 sets it true; 0 or any other value, such as 2, sets it false.
            routing.RouteOutputSletectorConfigure.Physical = param._physical;

            // 上位互換性
            routing.IsAdvancedMode = ((byte)1 == param._enable);
            return true;
        }


        // COBRAバンドル解析
        private static bool ParseCobraBundleBlock(
            RoutingConfigure routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            RouteCobraBundleConfigureTAG param;
            // Bundle data is a single setting: enable, physical number and bundle number.
            param._enable = (byte)0;
            param._physical = (byte)0;
            param._bundleNo = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatCobraBundle2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Enable is a plain property. The physical and bundle numbers are applied together
            // through SetBundle rather than being assigned one by one.
            routing.RouteCobraBundleConfigure.Enable = param._enable;
            routing.RouteCobraBundleConfigure.SetBundle(
                param._physical,
                param._bundleNo);
            return true;
        }


        // スタティック制御パラメータ解析
        // COBRAコンフィグ解析
        private static bool ParseStaticCobraBlock(
            ushort device_id,
            StaticParameterManager static_param,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == static_param) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            StaticCobraConfigureTAG param;
            // Latency, resolution and priority are zeroed because the struct goes to the converter
            // by ref.
            param._latency = (byte)0;
            param._resolution = (byte)0;
            param._priority = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraConfiguration2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // スタック設定（添え字をインスタンス生成時の0固定から更新要）
            int itemIndex = 0;
            // Unless device_id matches a speaker, the priority slot stays at position 0. The
            // project comes from the MainControlProcessor singleton, so this block needs that
            // global instance and its project to be in place when parsing runs.
            var project = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;
            // SingleOrDefault returns null when no speaker has this ID and throws
            // InvalidOperationException when more than one does.
            var spkInfo = project.SpkManager.ListSpkInformation.SingleOrDefault(
                item => (item.LinkSpkInformation._spkID == device_id));
            if (null != spkInfo)
            {
                // The speaker's _stack is looked up in the stack manager, and that stack's
                // position in ListStackInformation becomes the priority slot. Example: a speaker
                // on the third listed stack stores its priority at Priority[2].
                var stackInfo = project.StackManager.ListFind(spkInfo._stack);
                itemIndex = project.StackManager.ListStackInformation.IndexOf(stackInfo);
            }

            // 設定
            static_param.RouteCobraCfg.Latency = param._latency;
            // Latency and resolution are single values that every static COBRA block overwrites,
            // whichever device it came from. Only priority is kept per stack.
            static_param.RouteCobraCfg.Resolution = param._resolution;
            static_param.RouteCobraCfg.Priority[itemIndex] = param._priority;
            return true;
        }


        // スタティックCOBRAインプットセレクター解析
        private static bool ParseStaticCobraInputSelectorBlock(
            RoutingStaticConfigure static_routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == static_routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            byte ch = (byte)0;
            RouteCobraSelectorTAG param;
            param._enable = (byte)0;
            param._physicalNo = (byte)0;
            param._bundleCh = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraInputSelector2Value(
                ref ch,
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Same channel mapping as the routing COBRA input selector, here on the static routing
            // object.
            int array_index = static_routing.RouteCobraSelectorConfigure.GetChIndex(ch);
            if (-1 == array_index)
            {
                return false;
            }
            // The decoded selector entry replaces the mapped slot in the static Ch array.
            static_routing.RouteCobraSelectorConfigure.Ch[array_index] = param;
            return true;
        }


        // スタティックCOBRAアウトプットセレクター解析
        private static bool ParseStaticCobraOutputSelectorBlock(
            RoutingStaticConfigure static_routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == static_routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            RouteOutputSelecctorTAG param;
            param._enable = (byte)0;
            param._physical = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraOutputSelector2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Unlike the routing COBRA output selector, no advanced-mode flag is derived here;
            // only enable and physical are stored.
            static_routing.RouteOutputSletectorConfigure.Enable = param._enable;
            static_routing.RouteOutputSletectorConfigure.Physical = param._physical;
            return true;
        }


        // スタティックCOBRAバンドル解析
        private static bool ParseStaticCobraBundleBlock(
            RoutingStaticConfigure static_routing,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == static_routing) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            RouteCobraBundleConfigureTAG param;
            param._enable = (byte)0;
            param._physical = (byte)0;
            param._bundleNo = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatStaticCobraBundle2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // Mirrors the routing bundle block: Enable is set directly, and physical and bundle
            // numbers go through SetBundle together.
            static_routing.RouteCobraBundleConfigure.Enable = param._enable;
            static_routing.RouteCobraBundleConfigure.SetBundle(
                param._physical,
                param._bundleNo);
            return true;
        }


        // スタティックパワーオンメモリー解析
        private static bool ParsePowerOnMemoryBlock(
            StaticParameterManager static_param,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == static_param) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            StaticPowerOnMemoryTAG param;
            // The power-on memory block holds one field, the start-up preset.
            param._startUpPreset = (byte)0;

            int ret = ControlParameterFormatProcessor.ControlParameterFormatStaticPowerOnMemory2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // The decoded start-up preset is stored as Pom on PowerOnMemoryConfigure.
            static_param.PowerOnMemoryConfigure.Pom = param._startUpPreset;
            return true;
        }


        // セキュリティ・グループ解析
        private static bool ParseGroupBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkGroupCfgTAG param = new SpkGroupCfgTAG();

            int ret = ControlParameterFormatProcessor.ControlParameterFormatGroup2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // パラメーターセット
            SyncFilterENUM sync_enm = SyncFilterENUM.Mute;
            // param._id holds a filter type, using the same FilterType constants as the block
            // headers, and names the filter the sync group number applies to. Only seven speaker
            // filter types map to a SyncFilterENUM slot.
            switch (param._id)
            {
                case FilterType.MUTE:
                    {
                        sync_enm = SyncFilterENUM.Mute;
                        break;
                    }

                case FilterType.GAIN:
                    {
                        // Example: _id equal to FilterType.GAIN selects SyncFilterENUM.Gain, so
                        // _no is stored in _sync at that enum's integer value.
                        sync_enm = SyncFilterENUM.Gain;
                        break;
                    }

                case FilterType.LPF_HPF:
                    {
                        sync_enm = SyncFilterENUM.Pf;
                        break;
                    }

                case FilterType.EQ:
                    {
                        sync_enm = SyncFilterENUM.Eq;
                        break;
                    }

                case FilterType.COMP:
                    {
                        sync_enm = SyncFilterENUM.Comp;
                        break;
                    }

                case FilterType.BAND_COMP:
                    {
                        // BAND_COMP maps to the Fcomp member here but to BandComp in the security
                        // mapping below.
                        sync_enm = SyncFilterENUM.Fcomp;
                        break;
                    }

                case FilterType.DELAY:
                    {
                        sync_enm = SyncFilterENUM.Delay;
                        break;
                    }

                default:
                    {
                        // Any other id, such as a steering or routing type, fails the block after
                        // decoding, and nothing is written to the sync table.
                        return false;
                    }
            }

            // 設定
            spk.SpkGroupSyncConfigure._sync[(int)sync_enm] = param._no;
            return true;
        }


        // セキュリティ・レベル解析
        private static bool ParseSecurityBlock(
            SpkConfigure spk,
            ref int offset,
            int length,
            byte[] param_data)
        {
            // 妥当性チェック
            if ((null == spk) ||
                (offset < 0) ||
                (length <= 0) ||
                (offset >= length) ||
                (null == param_data))
            {
                return false;
            }

            // メモリーフォーマットから値に解析
            SpkSecurityCfgTAG param = new SpkSecurityCfgTAG();

            int ret = ControlParameterFormatProcessor.ControlParameterFormatSecurity2Value(
                ref param,
                param_data,
                ref offset,
                length);

            // エラー
            if (0 != ret)
            {
                return false;
            }

            // パラメーターセット
            SpeakerSecurityTypeENUM sec_enm = SpeakerSecurityTypeENUM.Mute;
            // The same seven filter types as the group block are accepted, each mapped to its
            // SpeakerSecurityTypeENUM member.
            switch (param._id)
            {
                case FilterType.MUTE:
                    {
                        sec_enm = SpeakerSecurityTypeENUM.Mute;
                        break;
                    }

                case FilterType.GAIN:
                    {
                        sec_enm = SpeakerSecurityTypeENUM.Gain;
                        break;
                    }

                case FilterType.LPF_HPF:
                    {
                        // LPF_HPF becomes LpfHpf here, where the group block used Pf.
                        sec_enm = SpeakerSecurityTypeENUM.LpfHpf;
                        break;
                    }

                case FilterType.EQ:
                    {
                        sec_enm = SpeakerSecurityTypeENUM.EQ;
                        break;
                    }

                case FilterType.COMP:
                    {
                        sec_enm = SpeakerSecurityTypeENUM.Comp;
                        break;
                    }

                case FilterType.BAND_COMP:
                    {
                        sec_enm = SpeakerSecurityTypeENUM.BandComp;
                        break;
                    }

                case FilterType.DELAY:
                    {
                        sec_enm = SpeakerSecurityTypeENUM.Delay;
                        break;
                    }

                default:
                    {
                        // Unmapped filter ids fail the block, so no security level is written for
                        // them.
                        return false;
                    }
            }

            // 設定
            spk.SpkSecurityConfigure.SecurityLevel[(int)sec_enm] = param._security;
            // Reached only after _security has been stored in SecurityLevel at the integer value
            // of the mapped enum member. Example: an EQ id writes to
            // SecurityLevel[(int)SpeakerSecurityTypeENUM.EQ].
            return true;
        }

        #endregion
    }
}

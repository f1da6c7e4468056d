/*
 * Provides the shared base for control entities, binding each one to an optional stack, an
 * optional speaker, a control kind, an index and two attribute bytes that subclasses use as lookup
 * keys. The accessor methods walk from the bound stack or speaker to its information object and
 * return null at the first missing link, so callers must handle null. Lock state is worked out on
 * every read. The control kind picks a slot in the speaker's security level array, and the main
 * control processor singleton decides whether that level is locked. The current user mode comes
 * from the same security processor.
 */
using System;
using System.Collections.Generic;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// コントロールエンティティの基底クラスです
    /// </summary>
    [Serializable]
    public abstract class ControlEntityBase : NotificationEntityBase
    {
        /// <summary>
        /// コントロールタイプ
        /// </summary>
        public enum ControlType
        {
            /// <summary>
            /// ミュート
            /// </summary>
            Mute,

            /// <summary>
            /// ゲイン
            /// </summary>
            Gain,

            /// <summary>
            /// コンプレッサー
            /// </summary>
            Comp,

            /// <summary>
            /// コンプレッサー(低域)
            /// </summary>
            LFComp,

            /// <summary>
            /// コンプレッサー(高域)
            /// </summary>
            HFComp,

            /// <summary>
            /// カットオフ周波数
            /// </summary>
            Xover,

            /// <summary>
            /// カットオフ周波数(LPF/HPF)
            /// </summary>
            LpfHpf,

            /// <summary>
            /// EQ用
            /// </summary>
            EQ,

            /// <summary>
            /// RMSメーター用
            /// </summary>
            RmsMeter,

            /// <summary>
            /// AutoMix用
            /// </summary>
            AutoMix,

            /// <summary>
            /// フェーダー(インプット)用
            /// </summary>
            FaderIn,

            /// <summary>
            /// フェーダー(アウトプット)用
            /// </summary>
            FaderOut,

            /// <summary>
            /// ディレイ用
            /// </summary>
            Delay,

            /// <summary>
            /// インプットセレクター用(アナログ1)
            /// </summary>
            InputSelectorAnalog1,

            /// <summary>
            /// インプットセレクター用(アナログ2)
            /// </summary>
            InputSelectorAnalog2,

            /// <summary>
            /// インプットセレクター用(コブラネット1)
            /// </summary>
            InputSelectorCobraNet1,

            /// <summary>
            /// インプットセレクター用(コブラネット2)
            /// </summary>
            InputSelectorCobraNet2,

            /// <summary>
            /// インプットセレクター用(コブラネット3)
            /// </summary>
            InputSelectorCobraNet3,

            /// <summary>
            /// インプットセレクター用(コブラネット4)
            /// </summary>
            InputSelectorCobraNet4,

            /// <summary>
            /// インプットセレクター用(ミックスアウト1)
            /// </summary>
            InputSelectorMixOut1,

            /// <summary>
            /// インプットセレクター用(ミックスアウト2)
            /// </summary>
            InputSelectorMixOut2,

            /// <summary>
            /// スピーカーインプットのレベル用
            /// </summary>
            SpeakerInputLevel,

            /// <summary>
            /// スピーカーアウトプットのレベル用
            /// </summary>
            SpeakerOutputLevel,

            /// <summary>
            /// ミックスアウトプット1のレベル用
            /// </summary>
            MixOut1Level,

            /// <summary>
            /// ミックスアウトプット2のレベル用
            /// </summary>
            MixOut2Level,

            /// <summary>
            /// ミキサー用(アナログ1)
            /// </summary>
            MixerAnalog1,

            /// <summary>
            /// ミキサー用(アナログ2)
            /// </summary>
            MixerAnalog2,

            /// <summary>
            /// ミキサー用(コブラネット1)
            /// </summary>
            MixerCobraNet1,

            /// <summary>
            /// ミキサー用(コブラネット2)
            /// </summary>
            MixerCobraNet2,

            /// <summary>
            /// ミキサー用(コブラネット3)
            /// </summary>
            MixerCobraNet3,

            /// <summary>
            /// ミキサー用(コブラネット4)
            /// </summary>
            MixerCobraNet4,

            /// <summary>
            /// ペアステータス用
            /// </summary>
            PairStatus,

            /// <summary>
            /// シングルステータス用
            /// </summary>
            SingleStatus,

            /// <summary>
            /// グルーピング用
            /// </summary>
            Grouping,

            /// <summary>
            /// マトリクス用
            /// </summary>
            Matrix,
        }

        /// <summary>
        /// チャンネルインプット
        /// </summary>
        public enum ChannelInput
        {
            /// <summary>
            /// アナログインプット1
            /// </summary>
            Analog1,

            /// <summary>
            /// アナログインプット2
            /// </summary>
            Analog2,

            /// <summary>
            /// コブラネットインプット1
            /// </summary>
            CobraNet1,

            /// <summary>
            /// コブラネットインプット2
            /// </summary>
            CobraNet2,

            /// <summary>
            /// コブラネットインプット3
            /// </summary>
            CobraNet3,

            /// <summary>
            /// コブラネットインプット4
            /// </summary>
            CobraNet4,
        }

        /// <summary>
        /// チャンネルアウトプット
        /// </summary>
        public enum ChannelOut
        {
            /// <summary>
            /// ミックスアウトプット1
            /// </summary>
            MixOut1,

            /// <summary>
            /// ミックスアウトプット2
            /// </summary>
            MixOut2,
        }

        // セキュリティレベルのインデックス
        private const int SECURITY_LEVEL_INDEX_MUTE = 0;
        /// <summary>
        /// These values are positions in the speaker's SecurityLevel array read by
        /// IsSecurityLocked, not positions in the ControlType enum; for example EQ uses slot 3
        /// while Comp, which comes earlier in the enum, uses slot 4.
        /// </summary>
        private const int SECURITY_LEVEL_INDEX_GAIN = 1;
        private const int SECURITY_LEVEL_INDEX_XOVER = 2;
        private const int SECURITY_LEVEL_INDEX_EQ = 3;
        private const int SECURITY_LEVEL_INDEX_COMP = 4;
        private const int SECURITY_LEVEL_INDEX_LF_HF_COMP = 5;
        private const int SECURITY_LEVEL_INDEX_DELAY = 6;
        

        /// <summary>
        /// スタックエンティティ
        /// </summary>
        public StackEntity Stack { get; private set; }
        
        /// <summary>
        /// スピーカーのパラメーターが定義されているエンティティ
        /// </summary>
        public SpeakerEntity Speaker { get; private set; }

        /// <summary>
        /// コントロールタイプ
        /// </summary>
        public ControlType ControlTypeKind { get; private set;}

        /// <summary>
        /// インデックス
        /// </summary>
        public int Index { get; protected set; }

        /// <summary>
        /// 属性値
        /// </summary>
        public byte Attribute1 { get; set; }

        /// <summary>
        /// 属性値
        /// </summary>
        public byte Attribute2 { get; set; }

        /// <summary>
        /// セキュリティがロックされているか否かを確認する
        /// </summary>
        public bool IsSecurityLocked
        {
            // Nothing is cached here, so a change to the speaker's security configuration or to
            // the security processor shows on the next read, but this class raises no notification
            // for it.
            get
            {
                // スピーカー情報が無いときの救済処置
                if (this.Speaker == null)
                {
                    // A control built with only a stack has no speaker until AddSpeakerEntity is
                    // called, so it reports unlocked.
                    return false;
                }

                SpkInformation speakerInformation = this.Speaker.GetSpkInformation();
                
                // Missing speaker information is also treated as unlocked rather than as an error.
                if (speakerInformation == null)
                {
                    return false;
                }

                ushort securityLevel;

                // Only nine kinds map to a slot, and two pairs share one: Xover and LpfHpf both
                // read slot 2, while LFComp and HFComp both read slot 5, so a single level locks
                // or unlocks both members of a pair.
                switch (this.ControlTypeKind)
                {
                    case ControlType.Mute:
                        {
                            securityLevel = speakerInformation.SpkConfigure.SpkSecurityConfigure.SecurityLevel[SECURITY_LEVEL_INDEX_MUTE];
                        }
                        break;

                    case ControlType.Gain:
                        {
                            securityLevel = speakerInformation.SpkConfigure.SpkSecurityConfigure.SecurityLevel[SECURITY_LEVEL_INDEX_GAIN];
                        }
                        break;

                    case ControlType.Comp:
                        {
                            securityLevel = speakerInformation.SpkConfigure.SpkSecurityConfigure.SecurityLevel[SECURITY_LEVEL_INDEX_COMP];
                        }
                        break;

                    case ControlType.LFComp:
                        {
                            securityLevel = speakerInformation.SpkConfigure.SpkSecurityConfigure.SecurityLevel[SECURITY_LEVEL_INDEX_LF_HF_COMP];
                        }
                        break;

                    case ControlType.HFComp:
                        {
                            securityLevel = speakerInformation.SpkConfigure.SpkSecurityConfigure.SecurityLevel[SECURITY_LEVEL_INDEX_LF_HF_COMP];
                        }
                        break;

                    case ControlType.Xover:
                        {
                            securityLevel = speakerInformation.SpkConfigure.SpkSecurityConfigure.SecurityLevel[SECURITY_LEVEL_INDEX_XOVER];
                        }
                        break;

                    case ControlType.LpfHpf:
                        {
                            securityLevel = speakerInformation.SpkConfigure.SpkSecurityConfigure.SecurityLevel[SECURITY_LEVEL_INDEX_XOVER];
                        }
                        break;

                    case ControlType.EQ:
                        {
                            securityLevel = speakerInformation.SpkConfigure.SpkSecurityConfigure.SecurityLevel[SECURITY_LEVEL_INDEX_EQ];
                        }
                        break;

                    case ControlType.Delay:
                        {
                            securityLevel = speakerInformation.SpkConfigure.SpkSecurityConfigure.SecurityLevel[SECURITY_LEVEL_INDEX_DELAY];
                        }
                        break;

                    // Meters, faders, input selectors, mixers, level, status, AutoMix, grouping
                    // and matrix kinds have no slot, so this property returns false for them
                    // whatever the security settings are.
                    default:
                        return false;
                }

                // The value taken from the array is passed on to be judged; for example HFComp
                // reads SecurityLevel[5] and hands that number to
                // SecurityProcessor.IsSecurityLocked.
                return MainControlProcessor.GetInstance().Interface.SecurityProcessor.IsSecurityLocked(securityLevel);
            }
        }
        
        
        /// <summary>
        /// コントロールエンティティベースを初期化する
        /// </summary>
        protected ControlEntityBase(SpeakerEntity speaker, ControlType controlType, int index = 0)
        {
            // Speaker-only construction leaves Stack null, so GetStackInformation and
            // GetRouteMixerConfigure return null for this instance.
            this.Stack = null;
            this.Speaker = speaker;
            this.ControlTypeKind = controlType;
            this.Index = index;
        }

        /// <summary>
        /// コントロールエンティティベースを初期化する
        /// </summary>
        protected ControlEntityBase(StackEntity stack, ControlType controlType, int index = 0)
        {
            // Stack-only construction leaves Speaker null, so the speaker lookups return null and
            // IsSecurityLocked returns false until AddSpeakerEntity supplies a speaker.
            this.Stack = stack;
            this.Speaker = null;
            this.ControlTypeKind = controlType;
            this.Index = index;
        }

        /// <summary>
        /// コントロールエンティティベースを初期化する
        /// </summary>
        protected ControlEntityBase(StackEntity stack, SpeakerEntity speaker, ControlType controlType, int index = 0)
        {
            // With both bound, both the stack-based and the speaker-based lookups can succeed;
            // LevelStatusEntity uses this form when it assigns its attribute keys.
            this.Stack = stack;
            this.Speaker = speaker;
            this.ControlTypeKind = controlType;
            this.Index = index;
        }


        /// <summary>
        /// スピーカー情報を関連付ける
        /// </summary>
        /// <param name="speaker">スピーカー情報</param>
        public void AddSpeakerEntity(SpeakerEntity speaker)
        {
            // Replaces any earlier speaker with no checks; passing null puts the entity back in
            // the speaker-less state, where speaker lookups return null.
            this.Speaker = speaker;
        }


        /// <summary>
        /// スタック情報を参照する
        /// </summary>
        /// <returns>アクセス要求したスタックインフォメーション</returns>
        public StackInformation GetStackInformation()
        {
            if (this.Stack == null)
            {
                return null;
            }

            // Only the stack itself is checked, so the result can still be null if the stack has
            // no information.
            return this.Stack.GetStackInformation();
        }


        /// <summary>
        /// スピーカー情報を参照する
        /// </summary>
        /// <returns>アクセス要求したスピーカーインフォメーション</returns>
        public SpkInformation GetSpkInformation()
        {
            if (this.Speaker == null)
            {
                return null;
            }

            // Delegates to the speaker, so a null result can mean either no speaker or no
            // information on it.
            return this.Speaker.GetSpkInformation();
        }


        /// <summary>
        /// スピーカー機器のワークメモリを参照する
        /// </summary>
        /// <returns>スピーカーセレクター情報</returns>
        public SpeakerUnitInformation GetSpeakerUnitInformation()
        {
            if (this.Speaker == null)
            {
                return null;
            }

            // Same pattern as GetSpkInformation, but it returns the speaker unit's working memory;
            // LevelStatusEntity reads its level table through this.
            return this.Speaker.GetSpeakerUnitInformation();
        }


        /// <summary>
        /// ミキサー情報を参照する
        /// </summary>
        /// <returns>ルーティングミキサーコンフィギュア情報</returns>
        public RouteMixerConfigure GetRouteMixerConfigure()
        {
            // Going through GetStackInformation means a missing stack and missing stack
            // information both end up as the null return below.
            ProjectParameterSection.StackInformation stackInformation = this.GetStackInformation();

            if (stackInformation == null)
            {
                return null;
            }

            // The mixer configuration is reached only through the stack's routing manager, so a
            // speaker-only control never has a mixer configuration.
            return stackInformation.RoutingManager.RoutingConfigure.RouteMixerConfigure;
        }


        /// <summary>
        /// カレントのユーザーモードを参照する
        /// </summary>
        /// <returns>ユーザーモード</returns>
        public ushort GetCurrentUserMode()
        {
            // Reads from the same security processor that IsSecurityLocked consults and does not
            // touch the bound stack or speaker, so it works even when both are null.
            return MainControlProcessor.GetInstance().Interface.SecurityProcessor.CurrentUserMode;
        }
    }
}

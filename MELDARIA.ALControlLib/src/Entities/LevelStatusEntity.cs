/*
 * Exposes one level meter reading taken from a speaker unit's level status table. The
 * three-argument constructor turns the control kind into an (Attribute1, Attribute2) key.
 * StatusIndex and Level both look that key up through LevelStatus.GetIndex on the speaker unit
 * information, with -1 marking no slot. Level reads the table entry under a per-instance lock. It
 * falls back to the application's minimum meter value when the speaker unit or the slot is
 * missing, so a number comes back even before a speaker is attached.
 */
using System;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SpeakerUnitProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// LevelStatus用エンティティクラスです
    /// </summary>
    [Serializable]
    public sealed class LevelStatusEntity : ControlEntityBase
    {
        /// <summary>
        /// レベルステータス用IDを参照する
        /// </summary>
        public UInt16 ID { get; set; }

        /// <summary>
        /// レベルを参照する
        /// </summary>
        public int Level
        {
            // The lock belongs to this instance, so it only serializes Level reads on this entity
            // against each other.
            get
            {
                SpeakerLevelStatus.LevelStatusTAG levelStatus;

                lock (_syncLevel)
                {
                    levelStatus = GetLevelStatus();
                }

                // The arithmetic value is returned, not the raw value, and it is cast to int.
                return (int)levelStatus._level._arithmetricValue;
            }
        }

        // LevelStatusIndex
        internal int StatusIndex
        {
            // Returns -1 when no speaker unit information is reachable and otherwise passes
            // through whatever GetIndex returns, which GetLevelStatus also treats as missing when
            // it is -1; the caller cannot tell the two cases apart.
            get
            {
                SpeakerUnitInformation speakerUnitInfo = this.GetSpeakerUnitInformation();

                if (speakerUnitInfo == null)
                {
                    return -1;
                }

                return speakerUnitInfo.LevelStatus.GetIndex(this.Attribute1, this.Attribute2);
            }
        }

        // 排他用
        private readonly object _syncLevel = new object();


        /// <summary>
        /// レベルステータスエンティティを初期化する
        /// </summary>
        internal LevelStatusEntity(StackEntity stack, ControlType controlType)
            : base(stack, controlType, 0)
        {

        }

        /// <summary>
        /// レベルステータスエンティティを初期化する
        /// </summary>
        internal LevelStatusEntity(SpeakerEntity speaker, ControlType controlType)
            : base(speaker, controlType, 0)
        {

        }

        /// <summary>
        /// レベルステータスエンティティを初期化する
        /// </summary>
        internal LevelStatusEntity(StackEntity stack, SpeakerEntity speaker, ControlType controlType)
            : base(stack, speaker, controlType, 0)
        {
            // Only this constructor assigns the lookup key; the stack-only and speaker-only
            // constructors leave both attributes at 0 unless they are set later through the public
            // setters. Several kinds share a key: InputSelectorAnalog2 and MixerAnalog2 both get
            // (0, 2), and InputSelectorMixOut1 and MixOut1Level both get (2, 1), so each pair
            // reads the same level slot.
            switch (controlType)
            {
                case ControlType.SpeakerInputLevel:
                    this.Attribute1 = 3;
                    this.Attribute2 = 1;
                    break;

                case ControlType.SpeakerOutputLevel:
                    this.Attribute1 = 4;
                    this.Attribute2 = 1;
                    break;

                case ControlType.InputSelectorAnalog1:
                    this.Attribute1 = 0;
                    this.Attribute2 = 1;
                    break;
                
                case ControlType.InputSelectorAnalog2:
                    this.Attribute1 = 0;
                    this.Attribute2 = 2;
                    break;
                
                case ControlType.InputSelectorCobraNet1:
                    this.Attribute1 = 1;
                    this.Attribute2 = 1;
                    break;
                
                case ControlType.InputSelectorCobraNet2:
                    this.Attribute1 = 1;
                    this.Attribute2 = 2;
                    break;

                case ControlType.InputSelectorCobraNet3:
                    this.Attribute1 = 1;
                    this.Attribute2 = 3;
                    break;

                case ControlType.InputSelectorCobraNet4:
                    this.Attribute1 = 1;
                    this.Attribute2 = 4;
                    break;
                
                case ControlType.InputSelectorMixOut1:
                    this.Attribute1 = 2;
                    this.Attribute2 = 1;
                    break;

                case ControlType.InputSelectorMixOut2:
                    this.Attribute1 = 2;
                    this.Attribute2 = 2;
                    break;

                case ControlType.MixOut1Level:
                    this.Attribute1 = 2;
                    this.Attribute2 = 1;
                    break;
                
                case ControlType.MixOut2Level:
                    this.Attribute1 = 2;
                    this.Attribute2 = 2;
                    break;
                
                case ControlType.MixerAnalog1:
                    this.Attribute1 = 0;
                    this.Attribute2 = 1;
                    break;
                
                case ControlType.MixerAnalog2:
                    this.Attribute1 = 0;
                    this.Attribute2 = 2;
                    break;
                
                case ControlType.MixerCobraNet1:
                    this.Attribute1 = 1;
                    this.Attribute2 = 1;
                    break;

                case ControlType.MixerCobraNet2:
                    this.Attribute1 = 1;
                    this.Attribute2 = 2;
                    break;

                case ControlType.MixerCobraNet3:
                    this.Attribute1 = 1;
                    this.Attribute2 = 3;
                    break;

                case ControlType.MixerCobraNet4:
                    this.Attribute1 = 1;
                    this.Attribute2 = 4;
                    break;
                
                // Every other kind, such as Mute or Gain, gets (0, 0); this differs from all the
                // keys above, because each of those has an Attribute2 of at least 1.
                default:
                    this.Attribute1 = 0;
                    this.Attribute2 = 0;
                    break;
            }
        }


        /// <summary>
        /// LevelStatus情報の取得を行う
        /// </summary>
        /// <returns>アタッチしているレベルステータス</returns>
        private SpeakerLevelStatus.LevelStatusTAG GetLevelStatus()
        {
            // The default status is built first so that every early return carries the meter
            // minimum instead of zero.
            SpeakerLevelStatus.LevelStatusTAG status = new SpeakerLevelStatus.LevelStatusTAG();
            
            MainControlProcessor mainControl = MainControlProcessor.GetInstance();

            // The floor comes from the application entity through the main control processor
            // singleton; for example, if LevelMeterMin is -100, a missing slot reads as -100
            // through Level.
            short min = mainControl.Interface.GetApplicationEntity().LevelMeterMin;

            status._level._arithmetricValue = min; // 演算値
            status._level._rawValue = min; // 生値

            SpeakerUnitInformation speakerUnitInfo = this.GetSpeakerUnitInformation();

            if (speakerUnitInfo == null)
            {
                return status;
            }

            // This is the same lookup as StatusIndex, repeated here so that Level does its whole
            // read while holding the lock.
            int index = speakerUnitInfo.LevelStatus.GetIndex(this.Attribute1, this.Attribute2);

            if (index == -1)
            {
                return status;
            }

            // Returns the table entry found at that index; Level then takes its arithmetic value.
            return speakerUnitInfo.LevelStatus.Status[index];
        }
    }
}

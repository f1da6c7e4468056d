/*
 * Exposes the stack position, angle, space size and mounting origin of one stack's current
 * steering environment as bindable display values. It keeps no setting values of its own apart
 * from the parent and two audience entities, and reads and writes the parent's current steering
 * parameter instead. Getters fall back to a default when the parent has no current parameter, and
 * setters then do nothing. A setter converts and writes the value, queues change notices for
 * itself and the dependent offsets, marks the parent as edited for steering and tells the steering
 * processor the simulation changed for that stack. The two offsets are computed from the speaker
 * unit size, speaker count and map settings in the application parameters.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.SteeringProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    using MELDARIA.ALControlLib.Common;
    /// <summary>
    /// ステアリング環境パラメーターを表現するエンティティクラスです。
    /// </summary>
    public sealed class SteeringEnvironmentEntity : NotificationEntityBase
    {
        #region Properties

        /// <summary>
        /// スタックが移動した場合に、親となるスタックをも参照するための処理を表します。
        /// </summary>
        public StackEntity Parent { get; private set; }

        /// <summary>
        /// スタックのＸ座標
        /// </summary>
        public double SettingX
        {
            get
            {
                // The parameter is fetched again on every access, so the value follows whichever
                // parameter the parent currently holds rather than one captured at construction.
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    return 0.0;
                }
                // The position is stored in millimetres; it is converted to display units on read
                // and back with ConvertSteering2MilliMeter on write.
                return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(param.Stack.x_pos);
            }
            set
            {
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    // With no current parameter the setter returns before writing, so no notice,
                    // edited flag or simulation notice is produced.
                    return;
                }
                param.Stack.x_pos = UtilityProcessor.ConvertSteering2MilliMeter(value);
                // The offsets depend on the stack settings, so XZeroOffset and YZeroOffset are
                // announced again whenever a stack value changes.
                BeginRaisePropertyChanged(() => SettingX);
                BeginRaisePropertyChanged(() => XZeroOffset);
                BeginRaisePropertyChanged(() => YZeroOffset);
                // Marks the parent edited and then notifies the steering processor with this
                // stack's ID; the same two steps end every setter in this class.
                Parent.IsEditedForSteering = true;
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
            }
        }

        /// <summary>
        /// スタックのＹ座標
        /// </summary>
        public double SettingY
        {
            get
            {
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    return 0.0;
                }
                return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(param.Stack.y_pos);
            }
            set
            {
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    return;
                }
                param.Stack.y_pos = UtilityProcessor.ConvertSteering2MilliMeter(value);
                BeginRaisePropertyChanged(() => SettingY);
                BeginRaisePropertyChanged(() => XZeroOffset);
                BeginRaisePropertyChanged(() => YZeroOffset);
                Parent.IsEditedForSteering = true;
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
            }
        }

        /// <summary>
        /// スタックの角度
        /// </summary>
        public double SettingAngle
        {
            get
            {
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    return 0.0;
                }
                // The angle is returned as stored, with no unit conversion, unlike the positions.
                return param.Stack.angle;
            }
            set
            {
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    return;
                }
                // The cast truncates toward zero, so 12.9 is stored as 12 and -12.9 as -12, and
                // the next read returns the truncated value.
                param.Stack.angle = (int)value;
                BeginRaisePropertyChanged(() => SettingAngle);
                BeginRaisePropertyChanged(() => XZeroOffset);
                BeginRaisePropertyChanged(() => YZeroOffset);
                Parent.IsEditedForSteering = true;
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
            }
        }

        /// <summary>
        /// 空間の横幅
        /// </summary>
        public double SpaceWidth
        {
            get
            {
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    return 0.0;
                }
                // The space width goes through the same millimetre to display conversion as the
                // positions.
                return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(param.Space._width);
            }
            set
            {
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    return;
                }
                // The width is written through SetSpace rather than straight into the field, and
                // SpaceHeight is announced too because it is derived from the width.
                param.SetSpace(UtilityProcessor.ConvertSteering2MilliMeter(value));
                BeginRaisePropertyChanged(() => SpaceWidth);
                BeginRaisePropertyChanged(() => SpaceHeight);
                BeginRaisePropertyChanged(() => XZeroOffset);
                BeginRaisePropertyChanged(() => YZeroOffset);
                Parent.IsEditedForSteering = true;
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
            }
        }

        /// <summary>
        /// 空間の縦幅
        /// </summary>
        public double SpaceHeight
        {
            get
            {
                // Height has no storage: it is the width plus the horizontal offset, scaled by
                // 305/800, minus the vertical offset. Example: width 100 with both offsets 0 gives
                // 100 × 305 / 800 = 38.125. With no current parameter all three parts read 0, so
                // the height is 0.
                return (SpaceWidth + XZeroOffset) * 305.0 / 800.0 - YZeroOffset;
            }
        }

        /// <summary>
        /// ステアリングの設置原点
        /// </summary>
        public StackSettingOrigin SettingOrigin
        {
            get
            {
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    // With no current parameter the origin reads as BackBottom, the same result as
                    // an unknown base_point code.
                    return StackSettingOrigin.BackBottom;
                }
                // Codes 0 to 3 map in order to FrontTop, FrontBottom, BackTop and BackBottom; any
                // other stored code reads as BackBottom.
                switch (param.Stack.base_point)
                {
                    case 0:
                        return StackSettingOrigin.FrontTop;
                    case 1:
                        return StackSettingOrigin.FrontBottom;
                    case 2:
                        return StackSettingOrigin.BackTop;
                    case 3:
                        return StackSettingOrigin.BackBottom;
                    default:
                        return StackSettingOrigin.BackBottom;
                }
            }
            set
            {
                // Setting the current value does nothing: no write, no notice and no edited flag.
                // The comparison uses the getter's fallback, so setting BackBottom while there is
                // no current parameter also returns here.
                if (value == SettingOrigin)
                {
                    return;
                }
                SteeringEnvParameter param = Parent.GetCurrentSteeringEnvParameter();
                if (param == null)
                {
                    return;
                }
                switch (value)
                {
                    case StackSettingOrigin.FrontTop:
                        param.Stack.base_point = 0;
                        break;
                    case StackSettingOrigin.FrontBottom:
                        param.Stack.base_point = 1;
                        break;
                    case StackSettingOrigin.BackTop:
                        param.Stack.base_point = 2;
                        break;
                    case StackSettingOrigin.BackBottom:
                        param.Stack.base_point = 3;
                        break;
                    // An enum value outside the four cases writes nothing, yet the notices, edited
                    // flag and simulation notice below still run.
                    default:
                        break;
                }
                BeginRaisePropertyChanged(() => SettingOrigin);
                BeginRaisePropertyChanged(() => XZeroOffset);
                BeginRaisePropertyChanged(() => YZeroOffset);
                Parent.IsEditedForSteering = true;
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
            }
        }

        /// <summary>
        /// スピーカーの幅に応じた水平ピクセル距離
        /// </summary>
        public double XZeroOffset
        {
            get
            {
                // GetXOffset gives the offset in the same units as the stored positions, and it is
                // converted with the same display conversion.
                long x_offset = GetXOffset();
                return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(x_offset);
            }
        }

        /// <summary>
        /// スピーカーの高さに応じた垂直ピクセル距離
        /// </summary>
        public double YZeroOffset
        {
            get
            {
                // Like the other getters, this one reads 0.0 when there is no current parameter.
                SteeringEnvParameter stack_param = Parent.GetCurrentSteeringEnvParameter();
                if (stack_param == null)
                {
                    return 0.0;
                }
                // The map size and its vertical offset come from the application-level steering
                // parameters held by the main control processor, not from this stack.
                SteeringSimulateParameter settings = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter;

                // A pixels-per-millimetre scale is derived from the map width, this stack's space
                // width and the horizontal offset; that scale then turns the map's configured
                // vertical offset into millimetres.
                double pix_per_mm = EnvProcessor.CalcPixelPerMilliMeter(
                    (long)settings.MapSize.MapSize.width,
                    stack_param.Space._width,
                    GetXOffset());
                long y_offset = EnvProcessor.CalcVirticalOffsetMilliMeter(pix_per_mm, (long)settings.MapSize.y_offset);
                return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(y_offset);
            }
        }

        /// <summary>
        /// 観客を取得します。
        /// </summary>
        public ReadOnlyCollection<SteeringAudienceEntity> Audiences
        {
            get; private set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// SteeringEnvironmentEntityクラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="parent">所属するスタック</param>
        public SteeringEnvironmentEntity(StackEntity parent)
        {
            Parent = parent;
            // The audience list is fixed at two entries, indexes 0 and 1, both tied to the same
            // parent stack, and it is never rebuilt.
            Audiences = new ReadOnlyCollection<SteeringAudienceEntity>(
                new SteeringAudienceEntity[] { 
                    new SteeringAudienceEntity(parent, 0),
                    new SteeringAudienceEntity(parent, 1)
                });
        }

        #endregion

        #region Method

        /// <summary>
        /// Shared by XZeroOffset and YZeroOffset. It returns 0 with no current parameter, otherwise
        /// a size computed from the stack settings, the configured speaker unit size and the
        /// parent's current speaker count, so adding or removing speakers changes both offsets.
        /// </summary>
        private long GetXOffset()
        {
            SteeringEnvParameter stack_param = Parent.GetCurrentSteeringEnvParameter();
            if (stack_param == null)
            {
                return 0;
            }
            SteeringSimulateParameter settingParam = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter;

            return EnvProcessor.CalcHorizontalBehindSize(
                stack_param.Stack,
                settingParam.SpeakerUnitSize,
                Parent.SpeakerEntities.Count);
        }

        #endregion
    }
}

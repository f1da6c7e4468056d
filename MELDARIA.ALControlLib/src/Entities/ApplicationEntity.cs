/*
 * Exposes the application settings held by the singleton MainControlProcessor
 * (AppParameterInterface.Parameter) as properties that raise change notifications through Livet's
 * NotificationObject. No property keeps its own field: every getter reads the shared parameter
 * object on each access, and the setters write straight back into it. The delay unit and the
 * steering distance unit are kept in step through SetDelayUnit and SetSteeringUnit. Both then call
 * NotifyUnitChange, which re-announces the two units and refreshes the steering-related objects of
 * every stack entity. The many Min/Max properties are read-only limits taken from ControlConfig,
 * and Export writes out the delay and steering sections.
 */
using Livet;
using System.Linq;
using System.Collections.Generic;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// アプリケーション設定値
    /// </summary>
    [System.Serializable]
    public sealed class ApplicationEntity : NotificationObject
    {
        /// <summary>
        /// ディレイ インクリメント単位
        /// </summary>
        public int DelayIncDelta
        {
            // Read-through with no cached copy, so a change made directly on DelayConfig elsewhere
            // shows up on the next read but raises no notification from this class.
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.DelayConfig.DelayIncDelta; }
            set
            {
                // The value is written before the notification so that listeners reading
                // DelayIncDelta in their handler already get the new value.
                MainControlProcessor.GetInstance().AppParameterInterface.Parameter.DelayConfig.DelayIncDelta = value;
                RaisePropertyChanged(() => this.DelayIncDelta);
            }
        }

        /// <summary>
        /// 温度設定
        /// </summary>
        public int DelayTemperature
        {
            // The stored integer is in thousandths of a degree, as DelayCentigradeTemperature
            // divides it by 1000.
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.DelayConfig.DelayTemperature; }
            set
            {
                // Store first, then notify both names, because DelayCentigradeTemperature is
                // computed from this value and would otherwise show a stale figure.
                MainControlProcessor.GetInstance().AppParameterInterface.Parameter.DelayConfig.DelayTemperature = value;
                RaisePropertyChanged(() => this.DelayTemperature);
                RaisePropertyChanged(() => this.DelayCentigradeTemperature);
            }
        }

        /// <summary>
        /// 摂氏温度設定
        /// </summary>
        public double DelayCentigradeTemperature
        {
            // Dividing as double keeps the fraction; for example, a stored 23450 reads as 23.45.
            get { return (double)DelayTemperature / 1000; }
            // Goes through the DelayTemperature setter, so both notifications fire. The cast
            // truncates toward zero instead of rounding, so anything finer than a thousandth is
            // dropped: 23.4567 becomes 23456, and -1.2345 becomes -1234.
            set { DelayTemperature = (int)(value * 1000); }
        }


        /// <summary>
        /// ディレイ単位
        /// </summary>
        public DELAYUNIT DelayUnit
        {
            // The setter does not assign directly: SetDelayUnit also changes the steering unit and
            // does the notifying.
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.DelayConfig.DelayUnit; }
            set
            {
                // No RaisePropertyChanged here, because NotifyUnitChange raises it for DelayUnit
                // and SteeringUnit together.
                SetDelayUnit(value);
            }
        }

        /// <summary>
        /// ディレイ温度単位
        /// </summary>
        public TEMPERATURESCALE DelayTemperatureScale
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.DelayConfig.DelayTemperatureScale; }
            set
            {
                // Only the scale value changes; the stored DelayTemperature is not converted and
                // DelayCentigradeTemperature is not re-announced.
                MainControlProcessor.GetInstance().AppParameterInterface.Parameter.DelayConfig.DelayTemperatureScale = value;
                RaisePropertyChanged(() => this.DelayTemperatureScale);
            }
        }

        /// <summary>
        /// スピーカアレイ設置高さ単位
        /// </summary>
        public SteeringDistanceUnit SteeringUnit
        {
            // Reads SteeringParameter.Unit, which SetDelayUnit may also have changed as a side
            // effect.
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter.Unit; }
            set
            {
                // Delegates to SetSteeringUnit, which may also rewrite DelayConfig.DelayUnit
                // before notifying.
                SetSteeringUnit(value);
            }
        }

        /// <summary>
        /// トリムGain 最大値
        /// </summary>
        public int TrimGainMax
        {
            // This and the following limit properties have no setter and raise no notification, so
            // a change to ControlConfig is not announced through this class.
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.TrimGainMax; }
        }

        /// <summary>
        /// トリムGain 最小値
        /// </summary>
        public int TrimGainMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.TrimGainMin; }
        }

        /// <summary>
        /// コンプ　スレッショルド 最大値
        /// </summary>
        public int CompThreshMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompThreshMax; }
        }

        /// <summary>
        /// コンプ　スレッショルド 最小値
        /// </summary>
        public int CompThreshMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompThreshMin; }
        }

        /// <summary>
        /// コンプ　ゲイン 最大値
        /// </summary>
        public int CompGainMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompGainMax; }
        }

        /// <summary>
        /// コンプ　ゲイン 最小値
        /// </summary>
        public int CompGainMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompGainMin; }
        }

        /// <summary>
        /// コンプ　周波数 最大値
        /// </summary>
        public double CompFrequencyMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompFrequencyMax; }
        }

        /// <summary>
        /// コンプ　周波数 最小値
        /// </summary>
        public double CompFrequencyMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompFrequencyMin; }
        }


        /// <summary>
        /// コンプ　メーター スレッショルド 最大値
        /// </summary>
        public int CompMeterThresholdMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompMeterThresholdMax; }
        }

        /// <summary>
        /// コンプ　メーター スレッショルド 最小値
        /// </summary>
        public int CompMeterThresholdMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.CompMeterThresholdMin; }
        }

        /// <summary>
        /// ハイカットフィルター　 周波数　デフォルト値
        /// </summary>
        public double LpfDefaultFrequency
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.LpfDefaultFrequency; }
        }

        /// <summary>
        /// ローカットフィルター　 周波数　デフォルト値
        /// </summary>
        public double HpfDefaultFrequency
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.HpfDefaultFrequency; }
        }

        /// <summary>
        /// EQ 周波数 最小値
        /// </summary>
        public double EQFreqMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.EQFreqMin; }
        }

        /// <summary>
        /// EQ 周波数 最大値
        /// </summary>
        public double EQFreqMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.EQFreqMax; }
        }

        /// <summary>
        /// フェーダーゲイン 最小値
        /// </summary>
        public int FaderGainMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.FaderGainMin; }
        }

        /// <summary>
        /// フェーダーゲイン dB ロック時 最小値
        /// </summary>
        public int FaderGainMinDrop
        {
            // A separate lower bound from FaderGainMin, read from its own ControlConfig entry;
            // this class does not relate the two.
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.FaderGainMinDrop; }
        }

        /// <summary>
        /// フェーダーゲイン 最大値
        /// </summary>
        public int FaderGainMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.FaderGainMax; }
        }

        /// <summary>
        /// フェーダーGR 最小値
        /// </summary>
        public int FaderGrTrimMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.FaderGrTrimMin; }
        }

        /// <summary>
        /// フェーダーGR 最大値
        /// </summary>
        public int FaderGrTrimMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.FaderGrTrimMax; }
        }

        /// <summary>
        /// フェーダーGR ロック時 最小値
        /// </summary>
        public int FaderGrTrimMinDrop
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.FaderGrTrimMinDrop; }
        }

        /// <summary>
        /// ゲート　スレッショルド　最小値
        /// </summary>
        public int GateThreshMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.GateThreshMin; }
        }

        /// <summary>
        /// ゲート　スレッショルド　最大値
        /// </summary>
        public int GateThreshMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.GateThreshMax; }
        }

        /// <summary>
        /// ゲート　ヒステリシス　最小値
        /// </summary>
        public int GateHysteresisMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.GateHysteresisMin; }
        }

        /// <summary>
        /// ゲート　ヒステリシス　最大値
        /// </summary>
        public int GateHysteresisMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.GateHysteresisMax; }
        }

        /// <summary>
        /// ゲート　デプス　最小値
        /// </summary>
        public int GateDepthMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.GateDepthMin; }
        }

        /// <summary>
        /// ゲート　デプス　最大値
        /// </summary>
        public int GateDepthMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.GateDepthMax; }
        }

        /// <summary>
        /// ダッカー　プライオリティ　最小値
        /// </summary>
        public int DuckerPriorityMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.DuckerPriorityMin; }
        }

        /// <summary>
        /// ダッカー　プライオリティ　最大値
        /// </summary>
        public int DuckerPriorityMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.DuckerPriorityMax; }
        }

        /// <summary>
        /// ダッカー　デプス　最小値
        /// </summary>
        public int DuckerDepthMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.DuckerDepthMin; }
        }

        /// <summary>
        /// ダッカー　デプス　最大値
        /// </summary>
        public int DuckerDepthMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.DuckerDepthMax; }
        }

        /// <summary>
        /// ゲート    メーターTH 最小値
        /// </summary>
        public int GateMeterThreshMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.GateMeterThreshMin; }
        }

        /// <summary>
        /// ゲート    メーターTH 最大値
        /// </summary>
        public int GateMeterThreshMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.GateMeterThreshMax; }
        }

        /// <summary>
        /// リミット/コンプ RMS 最小値
        /// </summary>
        public int RmsMeterMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.RmsMeterMin; }
        }

        /// <summary>
        /// リミット/コンプ RMS 最大値
        /// </summary>
        public int RmsMeterMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.RmsMeterMax; }
        }


        /// <summary>
        /// スピーカアレイ　ディレイ 最大値
        /// </summary>
        public int DelayMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.DelayMax; }
        }

        /// <summary>
        /// スピーカアレイ　ディレイ 最小値
        /// </summary>
        public int DelayMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.DelayMin; }
        }

        /// <summary>
        /// レベルの最小値
        /// </summary>
        public int LevelMin
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.LevelMin; }
        }

        /// <summary>
        /// レベルメーターの最小値
        /// </summary>
        public short LevelMeterMin
        {
            // Typed short, unlike the other int limits, to match the ControlConfig member it
            // reads.
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.LevelMeterMin; }
        }

        /// <summary>
        /// レベルメーターの最大値
        /// </summary>
        public short LevelMeterMax
        {
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.ControlConfig.LevelMeterMax; }
        }

        /// <summary>
        /// スピーカ製品
        /// </summary>
        public ICollection<string> SpeakerProducts
        {
            // Returns whatever collection SpeakerUnit currently holds, and raises no notification
            // when that collection changes.
            get { return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SpeakerUnit.SpeakerProducts; }
        }

        /// <summary>
        /// アプリケーションパラメータをファイルにエクスポートする
        /// </summary>
        public void Export()
        {
            // The parameter object is fetched once so that both exports act on the same instance.
            AppParameter appParameter = MainControlProcessor.GetInstance().AppParameterInterface.Parameter;
            // Only DelayConfig and SteeringParameter are exported here, in that order;
            // ControlConfig and SpeakerUnit are not part of this call.
            appParameter.DelayConfig.Export();
            appParameter.SteeringParameter.Export();
        }

        /// <summary>
        /// ディレイ単位を設定する
        /// </summary>
        /// <param name="value">設定値</param>
        private void SetDelayUnit(DELAYUNIT value)
        {
            AppParameter appParameter = MainControlProcessor.GetInstance().AppParameterInterface.Parameter;
            // The delay unit is stored first, and the steering unit is then derived from it, so
            // both fields are set before anyone is notified.
            appParameter.DelayConfig.DelayUnit = value;

            // Mapping: meters gives Meter, and every other value, feet included, gives Feet. For
            // example, choosing feet sets the steering unit to Feet even if it was Meter before.
            switch (value)
            {
                case DELAYUNIT.meters:
                    appParameter.SteeringParameter.Unit = SteeringDistanceUnit.Meter;
                    break;
                case DELAYUNIT.feet:
                default:
                    appParameter.SteeringParameter.Unit = SteeringDistanceUnit.Feet;
                    break;
            }
            // Called after both fields are updated, so handlers see a matching pair of units.
            NotifyUnitChange();
        }

        /// <summary>
        /// スピーカアレイ設置高さ単位を設定する
        /// </summary>
        /// <param name="value">設定値</param>
        private void SetSteeringUnit(SteeringDistanceUnit value)
        {
            AppParameter appParameter = MainControlProcessor.GetInstance().AppParameterInterface.Parameter;
            // The steering unit is stored first, and the delay unit is adjusted afterwards to
            // match it.
            appParameter.SteeringParameter.Unit = value;

            // Unlike SetDelayUnit, this mapping does not always overwrite the delay unit, as the
            // Feet branch shows.
            switch (value)
            {
                case SteeringDistanceUnit.Meter:
                    appParameter.DelayConfig.DelayUnit = DELAYUNIT.meters;
                    break;
                case SteeringDistanceUnit.Feet:
                default:
                    // Only a meters delay unit is switched to feet. Any other delay unit is left
                    // unchanged. For example, DelayUnit meters with Feet chosen becomes feet,
                    // while DelayUnit feet stays feet.
                    if (appParameter.DelayConfig.DelayUnit == DELAYUNIT.meters)
                        appParameter.DelayConfig.DelayUnit = DELAYUNIT.feet;
                    break;
            }
            // Same notification as SetDelayUnit, so both unit setters produce the same set of
            // refreshes.
            NotifyUnitChange();
        }

        /// <summary>
        /// 単位変更の通知
        /// </summary>
        private void NotifyUnitChange()
        {
            // Any exception in this block stops the remaining notifications and is discarded, so
            // the unit setters still return normally. Entities after the one that threw get no
            // refresh.
            try
            {
                // Both names are raised because either unit setter may have changed both values.
                RaisePropertyChanged(() => this.DelayUnit);
                RaisePropertyChanged(() => this.SteeringUnit);

                // Flattens the entities of every stack link into one sequence. SelectMany defers
                // the work, so the enumeration itself runs inside the foreach and is covered by
                // the try.
                var stackEntities = MainControlProcessor.GetInstance().Interface.GetStackLinkEntities().SelectMany(stackLink => stackLink.StackEntities);

                foreach (var entity in stackEntities)
                {
                    // The steering environment and each of its audiences get a full property
                    // refresh.
                    entity.SteeringEnvironment.BeginRaiseAllPropertyChanged();
                    foreach (var audience in entity.SteeringEnvironment.Audiences)
                    {
                        audience.BeginRaiseAllPropertyChanged();
                    }
                    // For the directions, only BeamValidDistance is re-announced; their other
                    // properties are not.
                    foreach (var direction in entity.Steering.Directions)
                    {
                        // The lambda names the property and captures the current loop variable,
                        // and C# gives each foreach iteration its own variable, so each call
                        // refers to its own direction.
                        direction.BeginRaisePropertyChanged(() => direction.BeamValidDistance);
                    }
                }
            }
            catch
            {
            }
        }
    }
}

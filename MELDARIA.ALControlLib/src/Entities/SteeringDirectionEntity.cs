/*
 * Presents one beam of a stack's beam-steering setup, chosen by ID, as bindable properties. Every
 * read fetches the beam's current information from the parent, so values never go stale, and a
 * missing parent or missing information gives 0 or false. Each setter writes the stored field,
 * raises its notice, marks the parent as edited for steering and tells the steering processor that
 * the simulation changed. In multi-steering mode, beam 0's angle is kept at or above beam 1's, and
 * enabling a beam re-applies its angle so that rule holds.
 */
namespace MELDARIA.ALControlLib.Entities {
    using System.Linq.Expressions;
    using MELDARIA.ALControlLib.Common;
    using MELDARIA.ALControlLib.MainControlProcessorSection;
    using MELDARIA.ALControlLib.ProjectParameterSection;
    using System;

    public sealed class SteeringDirectionEntity : NotificationEntityBase {
        public StackEntity Parent { get; private set; }
        public uint ID { get; private set; }

        /// <summary>
        /// 本体に保存されているビーム情報を操作可能かどうか
        /// </summary>
        /// <returns>有効なら真</returns>
        public bool IsEnabled {
            // Enabled means the stored flag is nonzero, and any nonzero byte counts.
            get {
                if (Parent == null) return false;
                var info = Parent.GetCurrentBeamSteeringInformation((int)ID);
                if (info == null) return false;

                if (info._use == 0) return false;

                return true;
            }
            set {
                if (Parent == null) return;
                var info = Parent.GetCurrentBeamSteeringInformation((int)ID);
                if (info == null) return;
                // Stored as exactly 1 or 0.
                info._use = value ? (byte)1 : (byte)0;

                // ビーム1はビーム2の複数制御フラグを更新する
                if (ID > 0) {
                    // The multi-steering flag is set before the angle is re-applied, so the clamp
                    // inside the BeamAngle setter already sees the new mode.
                    var simulation = Parent.GetCurrentSteeringSimulationInformation();
                    if (simulation != null) {
                        simulation.IsMultiSteering = value;
                    }
                }

                // ビーム角度の値を再設定して条件を満たす値に更新する
                BeamAngle = BeamAngle;

                // The notice for IsEnabled comes after the angle has been re-applied, so listeners
                // see both changes together.
                BeginRaisePropertyChanged(() => IsEnabled);

                Parent.IsEditedForSteering = true;
                // The simulation is notified with the parent stack's ID, not this beam's ID.
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
            }
        }

        /// <summary>
        /// ビーム角度
        /// </summary>
        public double BeamAngle {
            get {
                if (Parent == null) return 0;
                var info = Parent.GetCurrentBeamSteeringInformation((int)ID);
                if (info == null) return 0;
                // Returned as stored, with no unit conversion, unlike BeamValidDistance.
                return info._angle;
            }
            set {
                if (Parent == null) return;
                var info = Parent.GetCurrentBeamSteeringInformation((int)ID);
                if (info == null) return;
                // The long cast drops the fraction toward zero, so 12.7 becomes 12 and -3.9
                // becomes -3.
                var newValue = (long)value;

                var simulation = Parent.GetCurrentSteeringSimulationInformation();
                // Keeps the beams ordered. If beam 1 is at 10 and beam 0 is set to 5, beam 0
                // becomes 10. If beam 0 is at 10 and beam 1 is set to 15, beam 1 becomes 10.
                if (simulation.IsMultiSteering) {
                    if (ID == 0) {
                        newValue = Math.Max(newValue, simulation.BeamSteeringInfo[1]._angle);
                    }
                    else {
                        newValue = Math.Min(newValue, simulation.BeamSteeringInfo[0]._angle);
                    }
                }

                // The comparison uses the clamped value, so a request that clamps back to the
                // current angle leaves the edit flag and notices untouched.
                if (info._angle == newValue) return;
                info._angle = newValue;
                
                BeginRaisePropertyChanged(() => BeamAngle);

                Parent.IsEditedForSteering = true;
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
            }
        }

        /// <summary>
        /// ビーム有効距離
        /// </summary>
        public double BeamValidDistance {
            get {
                if (Parent == null) return 0;
                var info = Parent.GetCurrentBeamSteeringInformation((int)ID);
                if (info == null) return 0;
                // Stored in millimetres and converted to the display unit on read. The setter
                // converts back the other way.
                return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(info._validDistance);
            }
            set {
                if (Parent == null) return;
                var info = Parent.GetCurrentBeamSteeringInformation((int)ID);
                if (info == null) return;
                var newValue = UtilityProcessor.ConvertSteering2MilliMeter(value);
                // The comparison is made after conversion to millimetres, so display values that
                // convert to the same amount cause no notice.
                if (info._validDistance == newValue) return;
                info._validDistance = newValue;
                
                BeginRaisePropertyChanged(() => BeamValidDistance);

                Parent.IsEditedForSteering = true;
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
            }
        }

        /// <summary>
        /// ビーム広がり角度
        /// </summary>
        public double BeamWidth {
            get {
                if (Parent == null) return 0;
                var info = Parent.GetCurrentBeamSteeringInformation((int)ID);
                if (info == null) return 0;
                return info._band;
            }
            set {
                if (Parent == null) return;
                var info = Parent.GetCurrentBeamSteeringInformation((int)ID);
                if (info == null) return;
                // The width is truncated toward zero, the same way as the angle, before comparing
                // and storing.
                var newValue = (long)value;
                if (info._band == newValue) return;
                info._band = newValue;
                
                BeginRaisePropertyChanged(() => BeamWidth);
                
                Parent.IsEditedForSteering = true;
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
            }
        }

        /// <summary>
        /// The parent may be null. Every property then returns 0 or false, and setters do nothing.
        /// The ID is cast to int when looking up the beam.
        /// </summary>
        internal SteeringDirectionEntity(StackEntity parent, uint id) {
            Parent = parent;
            ID = id;
        }
    }
}

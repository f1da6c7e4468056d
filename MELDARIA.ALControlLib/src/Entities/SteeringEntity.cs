/*
 * Presents the steering settings of one StackEntity as bindable properties that read and write the
 * object returned by Parent.GetSteeringWorkParameter on every access, so no value is cached here.
 * Getters fall back to fixed defaults, and setters do nothing, when Parent or that object is null.
 * Setters raise change notifications, and a frequency change also notifies StackSplMap because the
 * map is fetched for the selected frequency. The SPL map and the CanSimulate and CanApply flags
 * come from MainControlProcessor's SteeringProcessorInterface using Parent.ID. The frequency list
 * and the two direction entities are fixed at construction.
 */
using System;
using System.Collections.ObjectModel;

using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    public sealed class SteeringEntity : NotificationEntityBase
    {
        public StackEntity Parent { get; private set; }

        public Int32 SelectedFrequencyIndex
        {
            get
            {
                if (this.Parent == null)
                {
                    return 1;
                }

                var steer = this.Parent.GetSteeringWorkParameter();
                if (steer == null)
                {
                    return 1;
                }

                // IndexOf yields -1 when the stored frequency is not in Frequencies; StackSplMap
                // then indexes with -1, the indexer throws, and the map comes back null.
                return this.Frequencies.IndexOf(steer.Frequency);
            }
            set
            {
                if (this.Parent == null)
                {
                    return;
                }

                var steer = this.Parent.GetSteeringWorkParameter();
                if (steer == null)
                {
                    return;
                }
                // value must be a valid index into Frequencies, otherwise the ReadOnlyCollection
                // indexer throws ArgumentOutOfRangeException before anything is stored or
                // notified.
                steer.Frequency = this.Frequencies[value];

                base.BeginRaisePropertyChanged(() => this.SelectedFrequencyIndex);
                // StackSplMap has no setter of its own, so bindings to it refresh through this
                // notification after a frequency change.
                base.BeginRaisePropertyChanged(() => this.StackSplMap);
            }
        }

        public ReadOnlyCollection<uint> Frequencies { get; private set; }

        public Boolean IsAutoSimulation
        {
            get
            {
                var si = this.Parent.GetCurrentSteeringSimulationInformation();
                if (si == null)
                {
                    return false;
                }

                return si.IsAutoSimulation;

            }
            set
            {
                var si = this.Parent.GetCurrentSteeringSimulationInformation();
                // Setting the value it already has returns early, so no notification is raised and
                // the project's preset-edited flag is left as it was.
                if ((si == null) || (si.IsAutoSimulation == value))
                {
                    return;
                }

                si.IsAutoSimulation = value;
                this.BeginRaisePropertyChanged(() => this.IsAutoSimulation);
                // Any real change marks the whole project as edited for its preset.
                MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;

            }
        }

        public ReadOnlyCollection<SteeringDirectionEntity> Directions { get; private set; }

        public Double SplRangeMax
        {
            get
            {
                if (this.Parent == null)
                {
                    return 120;
                }

                var steer = this.Parent.GetSteeringWorkParameter();
                if (steer == null)
                {
                    return 120;
                }
                return steer.SplRangeMax;
            }
            set
            {
                if (this.Parent == null)
                {
                    return;
                }

                var steer = this.Parent.GetSteeringWorkParameter();
                if (steer == null)
                {
                    return;
                }
                // The cast drops the fractional part toward zero, so 99.7 is stored as 99 and the
                // getter then returns 99.0.
                steer.SplRangeMax = (Int32)value;

                base.RaisePropertyChanged(() => this.SplRangeMax);
            }
        }

        public Double SplRangeVolume
        {
            get
            {
                if (this.Parent == null)
                {
                    return 35;
                }

                var steer = this.Parent.GetSteeringWorkParameter();
                if (steer == null)
                {
                    return 35;
                }
                return steer.SplRangeVolume;
            }
            set
            {
                if (this.Parent == null)
                {
                    return;
                }

                var steer = this.Parent.GetSteeringWorkParameter();
                if (steer == null)
                {
                    return;
                }
                // Same truncation as SplRangeMax: 35.9 is stored as 35.
                steer.SplRangeVolume = (Int32)value;

                base.RaisePropertyChanged(() => this.SplRangeVolume);
            }
        }

        public UInt16[,] StackSplMap
        {
            get
            {
                try
                {
                    // Any exception from the lookup, including a null Parent or an out-of-range
                    // frequency index, is turned into a null map.
                    return MainControlProcessor.GetInstance().SteeringProcessorInterface.GetSplMap(this.Parent.ID, this.Frequencies[this.SelectedFrequencyIndex]);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public Boolean IsEnableCD
        {
            get
            {
                if (this.Parent == null)
                {
                    return (false);
                }

                var steer = this.Parent.GetSteeringWorkParameter();
                if (steer == null)
                {
                    return (false);
                }

                if (steer.IsEnableCD)
                {
                    return true;
                }

                return false;

            }
            set
            {
                if (this.Parent == null)
                {
                    return;
                }

                var steer = this.Parent.GetSteeringWorkParameter();
                if (steer == null)
                {
                    return;
                }
                steer.IsEnableCD = value;
                this.BeginRaisePropertyChanged(() => this.IsEnableCD);

                // The steering processor is notified on every set that reaches this point, even
                // when the value was already the same.
                MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(this.Parent.ID);

            }
        }



        public Boolean CanSimulate
        {
            get
            {
                return (MainControlProcessor.GetInstance().SteeringProcessorInterface.CanSimulate(this.Parent.ID));
            }
        }
        public Boolean CanApply
        {
            get
            {
                return (MainControlProcessor.GetInstance().SteeringProcessorInterface.CanApply(this.Parent.ID));
            }
        }
        public Boolean CanClear
        {
            get 
            {
                return (this.Parent.IsEditedForSteering);
            }
        }


        public SteeringEntity(StackEntity parent)
        {
            this.Parent = parent;

            // Frequencies cannot be changed after this, so SelectedFrequencyIndex always indexes
            // this fixed list.
            this.Frequencies = new ReadOnlyCollection<uint>(Constant.SteeringSimulationFrequencies);
            // Two direction entities are created for direction values 0 and 1, and both share the
            // same parent stack.
            this.Directions = new ReadOnlyCollection<SteeringDirectionEntity>(new[]
                {
                    new SteeringDirectionEntity(parent, (uint)(0)),
                    new SteeringDirectionEntity(parent, (uint)(1)),
                });
        }
    }
}

/*
 * Keeps a current steering simulation setting, 32 numbered preset slots and a work parameter.
 * Presets are addressed by one-based numbers: LoadPreset copies a slot into the current setting,
 * and StorePreset copies the current setting into a slot. Copy and SetDefault cover all three
 * parts together.
 */
namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    public sealed class SteeringSimulationManager
    {
        private const int PRESET_MAX = 32;

        /// <summary>
        /// The constructor creates every slot and the array is readonly, so Copy and SetDefault
        /// overwrite slots in place rather than replacing them.
        /// </summary>
        private readonly SteeringSimulationInformation[] SteeringSimulationInformation;
        public SteeringSimulationInformation CurrentInformation { get; private set; }
        public SteeringSimulationInformation[] SteeringSimulationInfo { get { return this.SteeringSimulationInformation; } }
        public SteeringWorkParameter WorkParameter { get; private set; }

        public SteeringSimulationManager()
        {
            this.CurrentInformation = new SteeringSimulationInformation();
            this.SteeringSimulationInformation = new SteeringSimulationInformation[PRESET_MAX];
            for (var loop = 0 ; loop < PRESET_MAX ; loop++)
            {
                this.SteeringSimulationInformation[loop] = new SteeringSimulationInformation();
            }
            this.WorkParameter = new SteeringWorkParameter();
            this.SetDefault();
        }

        /// <summary>
        /// The current setting and work parameter are copied first, and a null source returns false
        /// before the preset loop. The loop stops at the first preset whose Copy fails, leaving
        /// earlier slots already overwritten.
        /// </summary>
        public bool Copy(SteeringSimulationManager parameterClass)
        {
            if (this.CopyCurrentParameter(parameterClass) == false)
            {
                return false;
            }
            for (var index = 0; index < PRESET_MAX; index++)
            {
                if (this.SteeringSimulationInformation[index].Copy(parameterClass.SteeringSimulationInfo[index]) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only a null source gives false; the results of the two inner Copy calls do not affect
        /// the return value.
        /// </summary>
        public bool CopyCurrentParameter(SteeringSimulationManager parameterClass)
        {
            if (parameterClass == null)
            {
                return false;
            }
            this.CurrentInformation.Copy(parameterClass.CurrentInformation);
            this.WorkParameter.Copy(parameterClass.WorkParameter);
            return true;
        }

        /// <summary>
        /// Numbers 1 to 32 map to slots 0 to 31, so preset 1 loads slot 0; a number of 0 or above
        /// 32 is ignored without any signal.
        /// </summary>
        public void LoadPreset(ushort preset_no)
        {
            if ((preset_no <= 0) || (preset_no > PRESET_MAX))
            {
                return;
            }
            var index = preset_no - 1;
            if (this.SteeringSimulationInformation[index] == null)
            {
                return;
            }
            this.CurrentInformation.Copy(this.SteeringSimulationInformation[index]);
        }

        public void StorePreset(ushort preset_no)
        {
            if ((preset_no <= 0) || (preset_no > PRESET_MAX))
            {
                return;
            }
            var index = preset_no - 1;
            this.SteeringSimulationInformation[index].Copy(this.CurrentInformation);
        }

        public void SetDefault()
        {
            this.CurrentInformation.SetDefault();
            for (var index = 0; index < PRESET_MAX; index++)
            {
                this.SteeringSimulationInformation[index].SetDefault();
            }
            this.WorkParameter.SetDefault();
        }
    }
}

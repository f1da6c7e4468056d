/*
 * Carries a steering space, a stack and an audience list as plain public fields; Audience stays
 * null until assigned.
 */
namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    using System.Collections.Generic;
    using MELDARIA.ALControlLib.Common;

    public sealed class CalculateBeamSettingInterfaceParameter
    {
        public SteeringEnvSpaceTAG Space;
        public SteeringEnvStackTAG Stack;
        public List<SteeringEnvAudienceTAG> Audience;
    }
}

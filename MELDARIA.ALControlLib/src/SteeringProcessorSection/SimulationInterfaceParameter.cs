using System.Collections.Generic;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection {
    public sealed class SimulationInterfaceParameter {
        public ushort StackID;	// choose steerings id
        public int SpeakerNum;		// valid speaker number
        public uint Frequency;	// choose simulated frequency
        public bool IsEnableCD;		// Chose to use current distribution or not
        public SteeringEnvSpaceTAG Space;
        public SteeringEnvStackTAG Stack;
        public bool IsMultiSteering;	// Multi beam use flag
        public SteeringBeamTAG Beam1;		// Beam 1
        public SteeringBeamTAG Beam2;		// Beam 2
        public SteeringSimulationCoordinateTAG ZeroOffset;
        public int DriverUnitNum {
            get {
                // Eight driver units per speaker: 4 speakers give 32.
                return SpeakerNum * 8;
            }
        }

    }
}

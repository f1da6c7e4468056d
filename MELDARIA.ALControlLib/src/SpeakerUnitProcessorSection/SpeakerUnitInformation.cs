/*
 * Collects everything known about one speaker unit: IDs, type and connection codes, impediment
 * values, and a fixed set of sub-objects for LAN, firmware, job and per-feature status. The
 * sub-objects are created in the constructor and most have private setters, so their references
 * stay fixed for the life of the unit and are updated in place. Scalar fields get their starting
 * values in SetDefault, which runs last and leaves the sub-objects alone. A few members are not
 * initialized here and keep their language defaults until someone assigns them.
 */
using System.Collections.Generic;
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
   public sealed class SpeakerUnitInformation
   {
      public ushort SpeakerDeviceId
      {
         get;
         set;
      }

      public ushort SpeakerType
      {
         get;
         set;
      }

      public byte DeviceStatus
      {
         get;
         set;
      }

      public ushort LinkSpeakerId
      {
         get;
         set;
      }        

      public byte TcpConnectionStatus
      {
         get;
         set;
      }

      public ushort CurrentStatus
      {
          get;
          set;
      }

      public uint CurrentImpediment
      {
          get;
          set;
      }

      public uint ImpedimentHold
      {
          get;
          set;
      }


       //--------------------------------------------------------------------------------
      public SpeakerLanInformation LanInfo
      {
         // LanInfo and UpdateLanInfo are two separate instances of the same type, created
         // independently.
         get;
         private set;
      }

      public SpeakerLanInformation UpdateLanInfo
      {
          get;
          private set;
      }

      public SpeakerFwVersionInformation FwVersionInfo
      {
         get;
         private set;
      }

      public SpeakerUnitIdInformation UnitIdInfo
      {
         get;
         private set;
      }

      public SpeakerJobStatus JobStatus
      {
          get;
          private set;
      }

      //--------------------------------------------------------------------------------
      public SpeakerSyncStatusManager SyncStatus
      {
          get;
          private set;
      }

      public SpeakerCobraNetStatus CobraStatus
      {
          get;
          private set;
      }

      public SpeakerDuckerStatus DuckerStatus
      {
          get;
          private set;


      }

      public SpeakerLevelStatus LevelStatus
      {
          get;
          private set;
      }

      public SpeakerCompRdStatus CompRdStatus
      {
          get;
          private set;
      }

      public SpeakerGateStatus GateStatus
      {
          get;
          private set;
      }

      public SpeakerMuteStatus MuteStatus
      {
          get;
          private set;
      }

      public byte LedStatus
      {
          get;
          set;
      }

      //--------------------------------------------------------------------------------
      public SpeakerStackLinkStructInfo StackLinkStructInfo
      {
          // Unlike the status objects, this one has a public setter and can be replaced after
          // construction.
          get;
          set;
      }

      //--------------------------------------------------------------------------------
       public StaticCobraConfigureTAG StaticCobraConfigure
       {
           // Not assigned in the constructor, so it keeps its type's default until set.
           get;
           set;
       }

       public IDictionary<byte, SteeringSimulationConfigureTAG> SteeringSimulationConfigure
       {
           // Not created in the constructor, so it is null until someone assigns a dictionary; the
           // keys are bytes.
           get;
           set;
       }


       //--------------------------------------------------------------------------------
      public SpeakerUnitInformation()
      {
         // All sub-objects are built before SetDefault, which touches only scalar fields.
         LanInfo = new SpeakerLanInformation();
          UpdateLanInfo = new SpeakerLanInformation();

          FwVersionInfo = new SpeakerFwVersionInformation();
         UnitIdInfo = new SpeakerUnitIdInformation();
          JobStatus = new SpeakerJobStatus();

          SyncStatus = new SpeakerSyncStatusManager();
          CobraStatus = new SpeakerCobraNetStatus();
          DuckerStatus = new SpeakerDuckerStatus();
          LevelStatus = new SpeakerLevelStatus();
          CompRdStatus = new SpeakerCompRdStatus();
          GateStatus = new SpeakerGateStatus();
          MuteStatus = new SpeakerMuteStatus();

          StackLinkStructInfo = new SpeakerStackLinkStructInfo();

         LedStatus = 0;

         SetDefault();
      }


       //--------------------------------------------------------------------------------
       private void SetDefault()
       {
           // Both IDs start at 0xFFFF, while the other scalars start at 0.
           SpeakerDeviceId = 0xFFFF;
           SpeakerType = 0;

           TcpConnectionStatus = 0;
           DeviceStatus = 0;
           LinkSpeakerId = 0xFFFF;
           
           CurrentStatus = 0;
           // ImpedimentHold is not set here and keeps the default 0; LedStatus is set in the
           // constructor instead.
           CurrentImpediment = 0;

       }
   }
}

/*
 * Presents a speaker's high- and low-band compressor/leveler controls (HF and LF, both built from
 * the same speaker) as one control. Writes to the shared settings fan out to both bands, and reads
 * combine them: active only when both are active, and the larger numeric value for the protection
 * and user levels. Copying packs both bands' band-comp configuration into a dictionary keyed by
 * control type. Pasting unpacks that dictionary into each band's entity and sends a control
 * request per band.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELDARIA.ALControlLib;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.D2K.Data;

namespace MELDARIA.DynamicsCtrl.Logic
{
    public sealed class BandCompLevelerObj : ALControlBase
    {
        public override bool IsActive
        {
            get
            {
                return HF.IsActive && LF.IsActive;
            }
            set
            {
                // Both bands are written before the early return, so they receive the value even
                // when the cached field already matches it.
                if (HF != null) HF.IsActive = value;
                if (LF != null) LF.IsActive = value;
                if (_isActive == value) return;
                _isActive = value;
                RaisePropertyChanged(()=>IsActive);
            }
        }

        public override ProtectionLevel ProtectionLevel
        {
            get
            {
                // Takes the larger underlying integer of the two bands, e.g. HF 1 and LF 2 gives
                // 2.
                return (ProtectionLevel)Math.Max((int)HF.ProtectionLevel, (int)LF.ProtectionLevel);
            }
            set
            {
                if (HF != null) HF.ProtectionLevel = value;
                if (LF != null) LF.ProtectionLevel = value;
                if (_protectionLevel == value) return;
                _protectionLevel = value;
                RaisePropertyChanged(()=>ProtectionLevel);
            }
        }
        public override UserLevelType UserLevelType
        {
            get
            {
                return (UserLevelType)Math.Max((int)HF.UserLevelType, (int)LF.UserLevelType);
            }
            set
            {
                if (HF != null) HF.UserLevelType = value;
                if (LF != null) LF.UserLevelType = value;
                // Storage and notification are left to the base setter rather than a local field.
                base.UserLevelType = value;
            }
            
        }
        /// <summary>
        /// Created in the constructor and set to null on dispose.
        /// </summary>
        public CompLevelerObj HF { get; private set; }
        public CompLevelerObj LF { get; private set; }

        public BandCompLevelerObj(SpeakerEntity speaker)
        {
            HF = new CompLevelerObj(speaker, ControlEntityBase.ControlType.HFComp);
            LF = new CompLevelerObj(speaker, ControlEntityBase.ControlType.LFComp);
        }
        public void NotifyOnlineStatus()
        {
            if (HF != null) HF.NotifyOnlineStatus();
            if (LF != null) LF.NotifyOnlineStatus();
        }
        /// <summary>
        /// The finally block ensures base disposal still runs if a band's Dispose throws.
        /// </summary>
        protected override sealed void DisposeManagedResource()
        {
            try
            {
                if(HF!=null)
                {
                    HF.Dispose();
                    HF=null;
                }
                if(LF!=null)
                {
                    LF.Dispose();
                    LF=null;
                }
            }
            finally
            {
                base.DisposeManagedResource();
            }
        }

        public override sealed void ClearData()
        {
            HF.ClearData();
            LF.ClearData();
        }
        public override sealed object SerializeData()
        {
            // Reads the band-comp section of the speaker configuration reached through a band's
            // entity.
            Func<CompLevelerObj, ALControlLib.ProjectParameterSection.SpkBandCompConfigure> getItemFunc = (value) =>
                {
                    return value.CompLevelerEntity.GetSpkInformation().SpkConfigure.SpkBandCompConfigure;
                };
            // The result has exactly two keys, HFComp and LFComp, which is the shape PasteData
            // expects.
            return new Dictionary<ControlEntityBase.ControlType, ALControlLib.ProjectParameterSection.SpkBandCompConfigure>()
                {
                   {ControlEntityBase.ControlType.HFComp,getItemFunc(HF)},
                   {ControlEntityBase.ControlType.LFComp,getItemFunc(LF)},
                };
        }
        public override sealed bool PasteData(object data)
        {
            // Any other object, including a single-band SpkCompConfigure, is rejected with false.
            var convertItem = data as Dictionary<ControlEntityBase.ControlType,ALControlLib.ProjectParameterSection.SpkBandCompConfigure>;
            if (convertItem == null) return false;

            bool isChanged = false;
            // The indexer throws KeyNotFoundException if a key is missing; |= evaluates both Copy
            // calls, so the result is true if either band changed.
            isChanged |= HF.CompLevelerEntity.Copy(convertItem[ControlEntityBase.ControlType.HFComp]);
            // The request is sent whether or not Copy reported a change.
            ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.RequestByControl(HF.CompLevelerEntity);

            isChanged |= LF.CompLevelerEntity.Copy(convertItem[ControlEntityBase.ControlType.LFComp]);
            ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.RequestByControl(LF.CompLevelerEntity);

            return isChanged;
        }
    }
}

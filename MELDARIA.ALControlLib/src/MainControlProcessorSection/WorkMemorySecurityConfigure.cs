/*
 * Keeps an editing copy of security settings. Load copies the shared SecurityConfigure and each
 * speaker's SpkSecurityConfigure into objects owned here, keyed by speaker _idx. Store writes them
 * back to the objects remembered at Load, so Load must succeed before Store does anything.
 */
namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    using System.Collections.Generic;
    using MELDARIA.ALControlLib.ProjectParameterSection;

    public sealed class WorkMemorySecurityConfigure
    {
        private SecurityConfigure Origin;
        /// <summary>
        /// The speaker collection itself is remembered, so Store walks whatever the collection
        /// holds at that time.
        /// </summary>
        private ICollection<SpkInformation> OriginSpeaker;

        public readonly SecurityConfigure Configure = new SecurityConfigure();
        public readonly IDictionary<ushort, SpkSecurityConfigure> SpeakerSecurityConfigure = new Dictionary<ushort, SpkSecurityConfigure>();

        public bool Load(SecurityConfigure security_config, SpkManager speakers)
        {
            if (security_config == null)
            {
                return false;
            }
            if (speakers == null)
            {
                return false;
            }
            this.Origin = security_config;
            this.OriginSpeaker = speakers.ListSpkInformation;
            this.Configure.Copy(security_config);
            // Clearing first lets Load be called again; a repeated _idx within one load makes
            // Dictionary.Add throw ArgumentException.
            this.SpeakerSecurityConfigure.Clear();
            foreach (var info in speakers.ListSpkInformation)
            {
                var security = new SpkSecurityConfigure();
                security.Copy(info.SpkConfigure.SpkSecurityConfigure);
                this.SpeakerSecurityConfigure.Add(info._idx, security);
            }
            return true;
        }

        public bool Store()
        {
            if (this.Origin == null)
            {
                return false;
            }
            this.Origin.Copy(this.Configure);
            foreach (var info in this.OriginSpeaker)
            {
                // Each speaker in the remembered collection needs an entry made by Load; a speaker
                // without one makes the indexer throw KeyNotFoundException.
                var security = this.SpeakerSecurityConfigure[info._idx];
                info.SpkConfigure.SpkSecurityConfigure.Copy(security);
            }
            return true;
        }
    }
}

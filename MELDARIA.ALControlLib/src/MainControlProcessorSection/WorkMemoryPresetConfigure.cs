/*
 * Gives preset settings a separate editing copy: Load remembers the source CirclePresetManager and
 * copies its list into Configure, and Store copies Configure back into that source. Store returns
 * false until a Load has succeeded.
 */
namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    using MELDARIA.ALControlLib.ProjectParameterSection;

    public sealed class WorkMemoryPresetConfigure
    {
        private CirclePresetManager Origin;

        public CirclePresetManager Configure { get; private set; }

        public WorkMemoryPresetConfigure()
        {
            this.Origin = null;
            this.Configure = new CirclePresetManager();
        }

        /// <summary>
        /// A null origin returns false and leaves the remembered origin and the copy as they were.
        /// </summary>
        public bool Load(CirclePresetManager origin)
        {
            if (origin == null)
            {
                return false;
            }
            if (this.Configure == null)
            {
                return false;
            }
            this.Origin = origin;
            this.Configure.ListCopy(origin);
            return true;
        }

        public bool Store()
        {
            if (this.Origin == null)
            {
                return false;
            }
            if (this.Configure == null)
            {
                return false;
            }
            this.Origin.ListCopy(this.Configure);
            return true;
        }
    }
}

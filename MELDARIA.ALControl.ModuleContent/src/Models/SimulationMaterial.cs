using System;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.ModuleContent.Common;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;

namespace MELDARIA.ALControl.ModuleContent.Models
{
#region Declarations

    /// <summary>
    /// 図面作成に必要な格納クラス。
    /// </summary>
    internal sealed class SimulationMaterial
    {

#endregion

#region Properties

        /// <summary>
        /// Gets the number of <see cref="Speaker"/>.
        /// </summary>
        public int SpeakerCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the selected <see cref="SteeringEnvironmentEntity"/>.
        /// </summary>
        public SteeringEnvironmentEntity Environment
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the selected <see cref="SteeringEntity"/>.
        /// </summary>
        public SteeringEntity Steering
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the width of the space, or 0 when no environment is set.
        /// </summary>
        public double SpaceWidth
        {
            get
            {
                // With no environment the width is 0, which also drives PixelPerDistanceX to 0.
                return (this.Environment == null) ? 0.0 : this.Environment.SpaceWidth;
            }
        }

        public double SpaceHeight
        {
            get
            {
                return (this.Environment == null) ? 0.0 : this.Environment.SpaceHeight;
            }
        }

        /// <summary>
        /// Scale from the space width plus the X zero offset to DRAW_WIDTH. Example: width 18 plus
        /// offset 2 gives 800 / 20 = 40 pixels per unit.
        /// </summary>
        public double PixelPerDistanceX
        {
            get
            {
                if (this.Environment == null) { return 0.0; }
                var totalLength = this.SpaceWidth + this.Environment.XZeroOffset;
                // A zero or negative total gives 0 rather than dividing by zero or returning a
                // negative scale.
                if (totalLength <= 0.0) { return 0.0; }
                return SimulationConstant.DRAW_WIDTH / totalLength;
            }
        }

        /// <summary>
        /// Vertical scale onto DRAW_HEIGHT. Example: height 8 plus offset 2 gives 305 / 10 = 30.5
        /// pixels per unit.
        /// </summary>
        public double PixelPerDistanceY
        {
            get
            {
                if (this.Environment == null) { return 0.0; }
                var totalLength = this.SpaceHeight + this.Environment.YZeroOffset;
                if (totalLength <= 0.0) { return 0.0; }
                return SimulationConstant.DRAW_HEIGHT / totalLength;
            }
        }

#endregion

#region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SimulationMaterial"/> class.
        /// </summary>
        /// <param name="speakerCount"> Number of speakers to be set.</param>
        /// <param name="environment"> Information on steering environment for drawing.</param>
        /// <param name="steering"> Information on steering for drawing.</param>
        internal SimulationMaterial(
            int speakerCount,
            SteeringEnvironmentEntity environment,
            SteeringEntity steering)
        {
            // パラメータ確認。
            {
                // Environment and steering are required; speakerCount is stored without any range
                // check.
                if (environment == null)
                {
                    throw new ArgumentNullException(
                        LinqUtility.GetMemberName(() => environment),
                        MessageResources.ErrorParameterIsNull);
                }

                if (steering == null)
                {
                    throw new ArgumentNullException(
                        LinqUtility.GetMemberName(() => steering),
                        MessageResources.ErrorParameterIsNull);
                }
            }

            this.SpeakerCount = speakerCount;
            this.Environment = environment;
            this.Steering = steering;
        }

#endregion
    }
}

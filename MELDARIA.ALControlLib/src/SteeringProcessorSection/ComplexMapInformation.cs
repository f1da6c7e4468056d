/*
 * Allocates a complex grid whose dimensions come from the steering parameters' SplMapWidth and
 * SplMapHeight at construction; later parameter changes do not resize an existing instance.
 */
namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    using System.Numerics;
    using MELDARIA.ALControlLib.MainControlProcessorSection;

    public sealed class ComplexMapInformation
    {
        public Complex[,] ComplexMap { get; private set; }

        public ComplexMapInformation()
        {
            var parameter = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter;
            this.ComplexMap = new Complex[parameter.SplMapWidth, parameter.SplMapHeight];
        }
    }
}

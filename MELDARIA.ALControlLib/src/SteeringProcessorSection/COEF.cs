/*
 * Holds five public double coefficients. Construction and Reset set a0 to one and the other four
 * to zero.
 */
namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
	public class COEF
	{
		public double a0;
		public double a1;
		public double a2;

		public double b1;
		public double b2;

		public COEF()
		{
			this.Reset();
		}

		public void Reset()
		{
			this.a0 = 1d;
			this.a1 = this.a2 = this.b1 = this.b2 = 0d;
		}
	}
}

/*
 * Computes, for one frequency index, a complex value at every map pixel for each group of eight
 * driver units, and stores it in that group's complex map. The public Calculate checks its inputs
 * and runs the map rows in parallel. For each pixel, the private Calculate walks all unit
 * positions. For each unit it takes the angle relative to the stack and the distance in
 * millimetres, interpolates magnitude and phase from the polar tables, and applies distance
 * attenuation plus propagation and per-unit delay phase. It then multiplies by that unit's FIR
 * response and sums the eight products. Every table and parameter comes from properties the caller
 * sets before Calculate.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Numerics;
using System.Threading.Tasks;

using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
	/// <summary>
	/// map.
	/// 位相の計算方法を少し変えています。特に大きな変化があるわけではないです。
	/// </summary>
	public sealed class SteeringMapProcessor
	{
		/// <summary>
		/// Adds 10·log10(1.875), about 2.73 dB, to every interpolated magnitude before it is
		/// converted to linear amplitude.
		/// </summary>
		private static readonly double OutputRating = Math.Log10(1.875) * 10d;

		// ------------
		// calculation information.
		// ------------
		public SteeringSimulationCoefTAG SimulationCoef
		{
			get;
			set;
		}

		public SteeringEnvStackTAG StackEnv
		{
			get;
			set;
		}

		public SteeringSimulationAngleTAG SimulationAngle
		{
			get;
			set;
		}
		public SteeringSimulationArithmeticTAG SimulationPolar
		{
			get;
			set;
		}

		public DelayParameter Delay
		{
			get;
			set;
		}

		public FirParameter Fir
		{
			get;
			set;
		}

		public bool Calculate(List<Point> unitPos, int freq_index, ComplexMapManager maps)
		{
			// check enable.
			if (this.CanCalculate == false || unitPos == null || freq_index < 0 || maps == null) return false;
			// Each complex map takes exactly eight unit positions; for example, three maps need 24
			// positions, and any other count returns false.
			if (unitPos.Count != (maps.ComplexMapCount * 8)) return false;
            var settings = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter;
			var height = (int)settings.SplMapHeight;
			var width = (int)settings.SplMapWidth;
			try
			{
				var option = new ParallelOptions();
                // Leaves one core free, and Math.Max keeps at least one worker on a single-core
                // machine.
                option.MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - 1);

				// Each per-pixel call writes only the [px, py] cell of each map, so parallel rows
				// never write the same cell. An exception in any row arrives here as an
				// AggregateException and turns into false.
				Parallel.For(0, height, option, wk_v =>
				{
					for (var wk_h = 0; wk_h < width; ++wk_h)
					{
						this.Calculate(wk_h, wk_v, unitPos, freq_index, maps);
					}
				});
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		private void Calculate(int px, int py, List<Point> unitPos, int freq_index, ComplexMapManager maps)
		{
			// c# only
			double tmp_re = 0d, tmp_im = 0d;

			// The reference distance and sound velocity are read from the global settings on every
			// pixel call.
			var port = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter.MiscParam.distance_measure;
            var sndVelocity = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter.SoundVelocity;

			var n_complex = 0;
			// Accumulation starts on map 0. The running sums belong to the current eight-unit
			// group.
			var cmap = maps.GetComplexMap(n_complex++);
			for (var i = 0; i < unitPos.Count; ++i)
			{
				// map complex per ch.
				if (i != 0 && (i % 8) == 0)
				{
                    // At i = 8, 16, … the loop moves to the next map and restarts the sums, so
                    // each map holds only its own group's total.
                    cmap = maps.GetComplexMap(n_complex++);
					tmp_re = 0d;
					tmp_im = 0d;
				}

				// distance and angle.
				var angle = this.calculateAngle(unitPos[i], px, py);
				// Both values are in the unit-relative frame: the angle in degrees, the distance
				// in millimetres, or 0 when the scale is not positive.
				var distance = this.calculateDistance(unitPos[i], px, py);

				// modify angle
				this.modifyAngle(ref angle);

				// buf is the weight of the lower table column. For example, with step 5 and angle
				// 12: floor(12/5) = 2, (10 + 5 − 12) / 5 = 0.6, so 10° gets weight 0.6 and 15°
				// gets 0.4. An exact multiple gives buf = 1. The table is also read at position +
				// 1.
				var buf = (this.SimulationAngle.step * Math.Floor(angle / this.SimulationAngle.step) + this.SimulationAngle.step - angle) / this.SimulationAngle.step;
				var position = (int)Math.Floor(angle / this.SimulationAngle.step);

				// polar
				var amp = this.interpolateMagnitude_(position, freq_index, buf);
				amp = log2antilog(amp);											// to real number
				// A zero distance comes from a pixel on the unit or from a non-positive scale.
				// Such a unit's amplitude is multiplied by 1000 instead of being divided.
				if (distance <= 0d)
				{
					amp *= 1000d;												// avoid zero division.
				}
				else
				{
					// Amplitude scales by port/distance: it is unchanged at the reference distance
					// and halved at twice that distance.
					amp = amp / (distance / port);								// calculate amplitude attenuation according to spk distance.
				}

				var phs = this.interpolatePhase_(position, freq_index, buf);
				phs = SteeringUtilityProcessor.deg2rad(phs);
				// Adds the time of flight beyond the reference distance plus this unit's delay,
				// turned into phase as time × f × 2π.
				phs += (((distance - port) / sndVelocity) + this.Delay.Delay[i]) * this.SimulationPolar.freqs[freq_index] * 2d * Math.PI;

				double wk_re, wk_im;
				this.MgPh2ReIm(amp, phs, out wk_re, out wk_im);

				// fir oct
				var fir_re = this.Fir.GetFirOctReal(i, freq_index);
				var fir_im = this.Fir.GetFirOctImag(i, freq_index);

				// complex multiply.
				// re = ar * br - ai * bi
				// im = ar * bi + ai * br
				tmp_re += wk_re * fir_re - wk_im * fir_im;
				tmp_im += wk_re * fir_im + wk_im * fir_re;

				if ((i % 8) == (8 - 1))
				{
					// Written only after the group's eighth unit (i % 8 == 7), so the cell gets
					// the full eight-unit sum.
					cmap.ComplexMap[px, py] = new Complex(tmp_re, tmp_im);
				}
			}
		}

		/// <summary>
		/// Returns degrees in (−180, 180] with the y difference inverted (unit.Y − py), so a pixel
		/// with larger y lies at negative angles. A pixel on the same column gets −90 when below
		/// and 90 otherwise, including the unit's own position.
		/// </summary>
		private double calculateAngle(Point unit, double px, double py)
		{
			var result = 0d;
			if (px == unit.X)
			{
				if (py > unit.Y)
				{
					result = -90d;
				}
				else
				{
					result = 90d;
				}
			}
			else
			{
				result = (180d * Math.Atan2((unit.Y - py), (px - unit.X))) / Math.PI;
			}
			return result;
		}

		/// <summary>
		/// Euclidean pixel distance divided by pixels per millimetre. Returns 0 when the scale is
		/// not positive.
		/// </summary>
		private double calculateDistance(Point unit, double px, double py)
		{
			var result = 0d;

			if (SimulationCoef.pixelPerMilliMeter <= 0d) return result;

			result = Math.Sqrt((px - unit.X) * (px - unit.X) + (py - unit.Y) * (py - unit.Y));
			result = result / SimulationCoef.pixelPerMilliMeter;
			return result;
		}

		/// <summary>
		/// Turns the pixel angle into an absolute offset from the stack angle, folded into 0–180.
		/// For example, with stack −30 and angle 170: 200 becomes 180 − 20 = 160. An offset of
		/// exactly 360 becomes 0.
		/// </summary>
		private void modifyAngle(ref double angle)
		{
			var wk = angle - StackEnv.angle;
			if (wk < 0) wk = Math.Abs(wk);

			if ((180 < wk) && (wk < 360)) wk = 180 - (wk - 180);
			if (wk >= 360) wk -= 360;

			angle = wk;
		}

		/// <summary>
		/// Interpolates the dB magnitude between columns position and position + 1 of the frequency
		/// row, using r as the weight of the first. A null table gives 0, which becomes linear
		/// amplitude 1.
		/// </summary>
		private double interpolateMagnitude_(int position, int fnumber, double r)
		{
			if (this.SimulationPolar.mags == null) return 0d;

			var get1 = this.SimulationPolar.mags[fnumber, position];
			var get2 = this.SimulationPolar.mags[fnumber, position + 1];
			var result = get1 * r + get2 * (1 - r);

			return result + OutputRating;
		}

		/// <summary>
		/// Same weighting for the phase table in degrees. The caller converts the result to
		/// radians.
		/// </summary>
		private double interpolatePhase_(int position, int fnumber, double r)
		{
			var result = 0d;
			if (this.SimulationPolar.phases == null) return 0d;

			var get1 = this.SimulationPolar.phases[fnumber, position];
			var get2 = this.SimulationPolar.phases[fnumber, position + 1];
			result = get1 * r + get2 * (1 - r);

			return result;
		}

		private void MgPh2ReIm(double a, double p, out double re, out double im)
		{
			// Polar to rectangular: amplitude 2 at phase π/2 gives re ≈ 0, im = 2.
			re = a * Math.Cos(p);
			im = a * Math.Sin(p);
		}

		private double log2antilog(double x)
		{
			// Converts dB to linear amplitude: 20 dB gives 10 and 0 dB gives 1.
			return Math.Pow(10d, x / 20d);
		}

		public bool CanCalculate
		{
			get
			{
				// All listed inputs must be present and positive before any map work. Calculate
				// returns false otherwise.
				return (
					this.SimulationCoef.pixelPerMilliMeter > 0d &&
					this.SimulationPolar.freq_count > 0 &&
					this.SimulationPolar.angle_count > 0 &&
					this.SimulationPolar.freqs != null &&
					this.SimulationPolar.mags != null &&
					this.SimulationPolar.phases != null &&
					this.SimulationAngle.step > 0 &&
					this.Delay != null &&
					this.Fir != null
				) ? true : false;
			}
		}
	}
}

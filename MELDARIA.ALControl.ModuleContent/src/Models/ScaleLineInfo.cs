/*
 * Holds the bounds, offset and two integer spacing settings for a meter panel's scale lines as
 * bindable properties. Each setter stores the value and raises a change notification only when the
 * value differs from the stored one, so a bound view redraws only on real changes.
 */
using System.Windows;
using System.Windows.Markup;
using MELDARIA.WpfLib.Livet;

namespace MELDARIA.ALControl.ModuleContent.Models
{
	/// <summary>
	/// Meterパネルのスケール線情報
	/// </summary>
	internal sealed class ScaleLineInfo : NotificationObjectBase
	{
		/// <summary>
		/// Bounds and offset of the scale; the class does not check that Minimum is below Maximum.
		/// </summary>
		private double _minimum;
		private double _maximum;
		private double _offset;

		/// <summary>
		/// Spacing counts for drawn lines and for numeric labels, kept as integers.
		/// </summary>
		private int _lineEqually;
		private int _numericEqually;
		#region accessors

		/// <summary>
		/// 最小値
		/// </summary>
		public double Minimum
		{
			get { return _minimum; }
			set
			{
				// Exact double comparison; because NaN never equals itself, assigning NaN raises a
				// notification every time.
				if (_minimum == value) { return; }

				_minimum = value;
				RaisePropertyChanged(() => Minimum);
			}
		}
	
		/// <summary>
		/// 最大値
		/// </summary>
		public double Maximum
		{
			get { return _maximum; }
			set
			{
				if (_maximum == value) { return; }

				_maximum = value;
				RaisePropertyChanged(() => Maximum);
			}
		}
	
		/// <summary>
		/// オフセット
		/// </summary>
		public double Offset
		{
			get { return _offset; }
			set
			{
				if (_offset == value) { return; }

				_offset = value;
				RaisePropertyChanged(() => Offset);
			}
		}

		/// <summary>
		/// 線の間隔
		/// </summary>
		public int LineEqually
		{
			get { return _lineEqually; }
			set
			{
				if (_lineEqually == value) { return; }

				_lineEqually = value;
				RaisePropertyChanged(() => LineEqually);
			}
		}

		/// <summary>
		/// 値表示の間隔
		/// </summary>
		public int NumericEqually
		{
			get { return _numericEqually; }
			set
			{
				if (_numericEqually == value) { return; }

				_numericEqually = value;
				RaisePropertyChanged(() => NumericEqually);
			}
		}
	
		#endregion


		/// <summary>
		/// ctor
		/// </summary>
		public ScaleLineInfo()
		{
		}
	}
}

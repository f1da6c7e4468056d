/*
 * Shows a level as a progress bar. Setting any of the four dependency properties makes the new
 * object the DataContext and calls BindParameter, which sets the bar's range and binds its Value
 * one way to a named property of that object through a MeterConverter. LevelStatus supplies its
 * own path and range, while the three entity properties use a fixed member name and 0–96. The
 * converter clamps each raw level to the application's meter limits, shifts it to start at 0, maps
 * it through MeterPositionTable and reflects the resulting position within the bar's range.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using System.Windows.Controls.Primitives;
using System.Windows.Data;

using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WPFHelper;

namespace MELDARIA.MeterPanel
{
    /// <summary>
    /// MeterCtrl.xaml の相互作用ロジック
    /// </summary>
    public partial class MeterCtrl : UserControl
    {
        #region 依存関係プロパティ

        /// <summary>
        /// LevelMeter表示対象の依存関係プロパティ
        /// </summary>
        private static readonly DependencyProperty LevelStatusProperty =
            DependencyProperty.Register("LevelStatus", typeof(LevelStatus), typeof(MeterCtrl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnBindObjectChanged)));

        /// <summary>
        /// SpeakerEntityの依存関係プロパティ
        /// </summary>
        private static readonly DependencyProperty SpeakerEntityProperty =
            DependencyProperty.Register("SpeakerEntity", typeof(SpeakerEntity), typeof(MeterCtrl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnSpeakerEntityChanged)));

        /// <summary>
        /// StackEntityの依存関係プロパティ
        /// </summary>
        private static readonly DependencyProperty StackEntityProperty =
            DependencyProperty.Register("StackEntity", typeof(StackEntity), typeof(MeterCtrl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnStackEntityChanged)));

        /// <summary>
        /// StatusSingleの依存関係プロパティ
        /// </summary>
        private static readonly DependencyProperty StatusSingleEntityProperty =
            DependencyProperty.Register("StatusSingleEntity", typeof(StatusSingleEntity), typeof(MeterCtrl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnStatusSingleEntityChanged)));
        #endregion 依存関係プロパティ


        #region プロパティ
        /// <summary>
        /// LevelMeter表示対象
        /// </summary>
        public LevelStatus LevelStatus
        {
            get { return GetValue(LevelStatusProperty) as LevelStatus; }
            // Assigning a LevelStatus runs OnBindObjectChanged, which replaces the DataContext and
            // the Value binding.
            set { SetValue(LevelStatusProperty, value); }
        }

        /// <summary>
        /// SpeakerEntity
        /// </summary>
        public SpeakerEntity SpeakerEntity
        {
            get { return GetValue(SpeakerEntityProperty) as SpeakerEntity; }
            set { SetValue(SpeakerEntityProperty, value); }
        }

        /// <summary>
        /// StackEntity
        /// </summary>
        public StackEntity StackEntity
        {
            get { return GetValue(StackEntityProperty) as StackEntity; }
            set { SetValue(StackEntityProperty, value); }
        }

        /// <summary>
        /// StatusSingleEntity
        /// </summary>
        public StatusSingleEntity StatusSingleEntity
        {
            get { return GetValue(StatusSingleEntityProperty) as StatusSingleEntity; }
            set { SetValue(StatusSingleEntityProperty, value); }
        }
        #endregion プロパティ

        /// <summary>
        /// メーター用コンストラクタ
        /// </summary>
        public MeterCtrl()
        {
            // A failure while loading the XAML is logged instead of thrown, so the constructor
            // always returns an instance.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// パスを指定して、UIバインド指定
        /// </summary>
        /// <param name="pathValue">バインドパス</param>
        /// <param name="dMax">値の最大値</param>
        /// <param name="dMin">値の最小値</param>
        public void BindParameter(string pathValue, double dMax, double dMin)
        {
            // The range is set before the converter is built, so the converter reflects positions
            // within the same limits that the bar uses.
            m_ProgressMeter.Maximum = dMax;
            m_ProgressMeter.Minimum = dMin;

            // A Binding with no Source resolves pathValue against the control's DataContext, which
            // is why every callback sets DataContext first.
            Binding oBinding = new Binding(pathValue);
            oBinding.Mode = BindingMode.OneWay;

            oBinding.Converter = new MeterConverter(m_ProgressMeter.Maximum, m_ProgressMeter.Minimum);
            // Calling this again replaces the previous Value binding along with its converter.
            m_ProgressMeter.SetBinding(ProgressBar.ValueProperty, oBinding);
        }

        /// <summary>
        /// LevelStatusが変更されたときのバインドイベント
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnBindObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MeterCtrl _this = (d as MeterCtrl);
            LevelStatus _binding = e.NewValue as LevelStatus;
            // A null value, or a value of the wrong type, returns early, so the previous
            // DataContext and binding stay in place.
            if (_this == null || _binding == null)
                return;

            _this.DataContext = _binding;
            _this.BindParameter(_binding.Path, _binding.Max, _binding.Min);
        }

        /// <summary>
        /// SpeakerEntityが変更されたときのバインドイベント
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnSpeakerEntityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MeterCtrl _this = (d as MeterCtrl);
            var binding = e.NewValue as SpeakerEntity;
            if (_this == null || binding == null)
                return;

            _this.DataContext = binding;
            // The member name is taken from the expression, which gives "Level", and the path is
            // then looked up on the SpeakerEntity in DataContext.
            _this.BindParameter(LinqUtility.GetMemberName(() => binding.Level), 96.0, 0.0);
        }

        /// <summary>
        /// StackEntityが変更されたときのバインドイベント
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnStackEntityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MeterCtrl _this = (d as MeterCtrl);
            var binding = e.NewValue as StackEntity;
            if (_this == null || binding == null)
                return;

            _this.DataContext = binding;
            // The StackEntity's Level is bound with the same fixed range of 96.0 to 0.0 that the
            // speaker binding uses.
            _this.BindParameter(LinqUtility.GetMemberName(() => binding.Level), 96.0, 0.0);
        }

        /// <summary>
        /// StatusSingleEntityが変更されたときのバインドイベント
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnStatusSingleEntityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MeterCtrl _this = (d as MeterCtrl);
            var binding = e.NewValue as StatusSingleEntity;
            if (_this == null || binding == null)
                return;

            _this.DataContext = binding;
            // StatusSingleEntity is bound through OutputLevel rather than Level, with the same
            // fixed range.
            _this.BindParameter(LinqUtility.GetMemberName(() => binding.OutputLevel), 96.0, 0.0);
        }
    }
    /// <summary>
    /// レベル数値のConverter
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class MeterConverter : IValueConverter
    {
        /// <summary>
        /// Max and Min are fixed at construction, so a range change in BindParameter needs a new
        /// converter, which BindParameter creates.
        /// </summary>
        public MeterConverter(double dMax, double dMin)
        {
            Max = dMax;
            Min = dMin;
        }
        public double Max { get; private set; }
        public double Min { get; private set; }

        #region IValueConverter メンバ
        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // The limits are read on every conversion, so a change on the application entity takes
            // effect with the next level update.
            short shMin = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetApplicationEntity().LevelMeterMin;
            short shMax = MELDARIA.ALControlLib.MainControlProcessorSection.MainControlProcessor.GetInstance().Interface.GetApplicationEntity().LevelMeterMax;

            // System.Convert.ToInt16 rounds a double to the nearest whole number, with halves
            // going to the even number, and throws if the value lies outside the short range or
            // isn't numeric.
            short shListValue = System.Convert.ToInt16(value);
            // As an example, if LevelMeterMin were -100 and the value -120, the value would be
            // clamped to -100 and then become 0 after the offset below.
            if (shListValue < shMin)
                shListValue = shMin;
            if (shListValue > shMax)
                shListValue = shMax;

            // Subtracting the minimum gives ToPos a value that starts at 0.
            shListValue -= shMin;
            short shPos = MELDARIA.D2K.Data.MeterPositionTable.ToPos(shListValue);
            // The position is reflected within the bar's range: with Max 96 and Min 0, a position
            // of 30 gives 66, and a position of 0 gives the full 96.
            return (Max + Min - shPos);
        }

        public object ConvertBack
            (Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToDouble(0);
        }
        #endregion IValueConverter メンバ
    }
}
